/*
 * Draws a game frame with a trial text box on top, and holds the HUD helpers that draw perk,
 * special and medal icons and move queued experience gains into the xp total. drawTrial renders,
 * in order, the tile map around the player, the player's body parts, bullets, blood, debris,
 * popups, the ammo, special and perk icons, and finally a dark box with three lines of trial text.
 * Some draw code also changes state: drawTrial advances fire_timer and rewrites flickering backmap
 * tiles, and draw_xp_que moves entries and credits xp, so each call moves these along. add_medal
 * and add_to_xp_que fill the first free slot, marked -1, of fixed-size queues that the draw code
 * later reads.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization; 

using System.Linq;
using Microsoft.Xna.Framework.Net;

#endregion

namespace blockops
{
public partial class Game1 : Microsoft.Xna.Framework.Game
{

/// <summary>
/// Draws nothing unless trial_display is 14 or less. The text lines at the end read trial_text at
/// trial_display, trial_display + 1 and trial_display + 2, so trial_display 14 reads index 16.
/// </summary>
public void drawTrial(){
	if (!(trial_display > 14))
	{
		// Converts pixel position to tile index with 100-pixel tiles by removing the remainder and
		// dividing: bodypos.X 357.5 gives (357.5 - 57.5) / 100 = 3.
		Vector2 player_tile = new Vector2((int)(bodypos.X - bodypos.X % 100f) / 100, (int)(bodypos.Y - bodypos.Y % 100f) / 100);
		
		// fire_timer drops by one on each drawTrial call and is reset to FLAG_CHANGE_TIME once it
		// reaches zero. It drives the flicker of backmap tiles 20 and 21 below.
		fire_timer--;
		if (fire_timer <= 0)
		{
			fire_timer = FLAG_CHANGE_TIME;
		}
		// Visits a 15 by 15 block of tiles, from 7 before to 7 after the player's tile on each
		// axis. The bounds check skips indexes outside the max_x by max_y map, so the player may
		// stand near an edge.
		for (int i = (int)player_tile.X - 7; i < (int)player_tile.X + 8; i++)
		{
			for (int j = (int)player_tile.Y - 7; j < (int)player_tile.Y + 8; j++)
			{
				if (i > -1 && i < max_x && j > -1 && j < max_y)
				{
					// A positive map value is a foreground tile and hides the backmap tile under
					// it. get_terrain_rectangle receives the value minus 1, so value 1 selects
					// rectangle 0. Zero or less falls through to backmap.
					if (map[i, j] > 0)
					{
						spriteBatch.Draw(terrains, new Rectangle(i * 100, j * 100, get_terrain_rectangle(map[i, j] - 1).Width, get_terrain_rectangle(map[i, j] - 1).Height), get_terrain_rectangle(map[i, j] - 1), Color.White);
					}
					else
					{
						// A backmap tile holding 20 or 21 is rewritten every frame
						// to one of those two values, so it keeps flipping between them. A tile
						// holding any other value is never changed here.
						if (backmap[i, j] == 20 || backmap[i, j] == 21)
						{
							// fire_timer runs from FLAG_CHANGE_TIME down to 1 and is reset at 0.
							// Each cycle therefore shows one tile for 10 frames and the
							// other for the rest.
							if (fire_timer % FLAG_CHANGE_TIME < 10)
							{
								backmap[i, j] = 20;
							}
							else
							{
								backmap[i, j] = 21;
							}
						}
						// backmap values are shifted down by 1 the same way. Each tile is placed
						// at its index times 100 and drawn at its source rectangle's size.
						spriteBatch.Draw(terrains, new Rectangle(i * 100, j * 100, get_terrain_rectangle(backmap[i, j] - 1).Width, get_terrain_rectangle(backmap[i, j] - 1).Height), get_terrain_rectangle(backmap[i, j] - 1), Color.White);
					}
				}
			}
		}
		// gun_angle is only assigned and read on the alive branch; the dead branch uses rot_[3]
		// for the gun instead.
		float gun_angle;
		if (life > 0)
		{
			gun_angle = gunrot;
			// While sword_attack_timer is positive the gun sprite swings 0.3768 radians per timer
			// step, in the direction set by gun_reverse. Timer 5 adds 1.884 radians, about 108
			// degrees.
			if (sword_attack_timer > 0)
			{
				if (gun_reverse == SpriteEffects.None)
				{
					gun_angle += 0.3768f * sword_attack_timer;
				}
				else
				{
					gun_angle -= 0.3768f * sword_attack_timer;
				}
			}
			// A non-zero vanish_timer draws all four parts at a fixed 0.33 alpha instead of the
			// myblink factor.
			if (vanish_timer == 0)
			{
				// Parts are placed relative to bodypos using the LEG_Y, BODY_X, BODY_Y, HEAD_Y and
				// GUN_Y offsets, and each rotates about its own centre. Legs and body flip with
				// reverse, head and gun with gun_reverse.
				spriteBatch.Draw(legs, new Rectangle((int)bodypos.X, (int)(bodypos.Y + legpos.Y + LEG_Y), legs_rectangles[mylegs].Width, legs_rectangles[mylegs].Height), legs_rectangles[mylegs], Color.White * myblink, legrot, new Vector2(legs_rectangles[mylegs].Width / 2, legs_rectangles[mylegs].Height / 2), reverse, 1f);
				spriteBatch.Draw(bodies, new Rectangle((int)(bodypos.X + BODY_X), (int)(bodypos.Y + BODY_Y), get_bodies_rectangle(mybody).Width, get_bodies_rectangle(mybody).Height), get_bodies_rectangle(mybody), Color.White * myblink, bodyrot, new Vector2(get_bodies_rectangle(mybody).Width / 2, get_bodies_rectangle(mybody).Height / 2), reverse, 1f);
				spriteBatch.Draw(heads, new Rectangle((int)(headpos.X + bodypos.X + head_tilt.X), (int)(headpos.Y + bodypos.Y + HEAD_Y + head_tilt.Y), get_heads_rectangle(myhead).Width, get_heads_rectangle(myhead).Height), get_heads_rectangle(myhead), Color.White * myblink, headrot, new Vector2(get_heads_rectangle(myhead).Width / 2, get_heads_rectangle(myhead).Height / 2), gun_reverse, 1f);
				spriteBatch.Draw(guns, new Rectangle((int)(gunpos.X + bodypos.X), (int)(gunpos.Y + bodypos.Y + GUN_Y), get_guns_rectangle(mygun.image).Width, get_guns_rectangle(mygun.image).Height), get_guns_rectangle(mygun.image), Color.White * myblink, gun_angle, new Vector2(get_guns_rectangle(mygun.image).Width / 2, get_guns_rectangle(mygun.image).Height / 2), gun_reverse, 1f);
			}
			else
			{
				spriteBatch.Draw(legs, new Rectangle((int)bodypos.X, (int)(bodypos.Y + legpos.Y + LEG_Y), legs_rectangles[mylegs].Width, legs_rectangles[mylegs].Height), legs_rectangles[mylegs], Color.White * 0.33f, legrot, new Vector2(legs_rectangles[mylegs].Width / 2, legs_rectangles[mylegs].Height / 2), reverse, 1f);
				spriteBatch.Draw(bodies, new Rectangle((int)(bodypos.X + BODY_X), (int)(bodypos.Y + BODY_Y), get_bodies_rectangle(mybody).Width, get_bodies_rectangle(mybody).Height), get_bodies_rectangle(mybody), Color.White * 0.33f, bodyrot, new Vector2(get_bodies_rectangle(mybody).Width / 2, get_bodies_rectangle(mybody).Height / 2), reverse, 1f);
				spriteBatch.Draw(heads, new Rectangle((int)(headpos.X + bodypos.X + head_tilt.X), (int)(headpos.Y + bodypos.Y + HEAD_Y + head_tilt.Y), get_heads_rectangle(myhead).Width, get_heads_rectangle(myhead).Height), get_heads_rectangle(myhead), Color.White * 0.33f, headrot, new Vector2(get_heads_rectangle(myhead).Width / 2, get_heads_rectangle(myhead).Height / 2), gun_reverse, 1f);
				spriteBatch.Draw(guns, new Rectangle((int)(gunpos.X + bodypos.X), (int)(gunpos.Y + bodypos.Y + GUN_Y), get_guns_rectangle(mygun.image).Width, get_guns_rectangle(mygun.image).Height), get_guns_rectangle(mygun.image), Color.White * 0.33f, gun_angle, new Vector2(get_guns_rectangle(mygun.image).Width / 2, get_guns_rectangle(mygun.image).Height / 2), gun_reverse, 1f);
			}
		}
		else
		{
			// With life at zero or less, each part is drawn only if its draw_ flag is set,
			// unflipped, at its own rot_ angle. Here legpos, bodypos, headpos and gunpos are used
			// as absolute positions, not as offsets from bodypos.
			if (draw_[0])
			{
				spriteBatch.Draw(legs, new Rectangle((int)legpos.X, (int)legpos.Y, legs_rectangles[mylegs].Width, legs_rectangles[mylegs].Height), legs_rectangles[mylegs], Color.White * myblink, rot_[0], new Vector2(legs_rectangles[mylegs].Width / 2, legs_rectangles[mylegs].Height / 2), SpriteEffects.None, 1f);
			}
			if (draw_[1])
			{
				spriteBatch.Draw(bodies, new Rectangle((int)bodypos.X, (int)bodypos.Y, get_bodies_rectangle(mybody).Width, get_bodies_rectangle(mybody).Height), get_bodies_rectangle(mybody), Color.White * myblink, rot_[1], new Vector2(get_bodies_rectangle(mybody).Width / 2, get_bodies_rectangle(mybody).Height / 2), SpriteEffects.None, 1f);
			}
			if (draw_[2])
			{
				spriteBatch.Draw(heads, new Rectangle((int)headpos.X, (int)headpos.Y, get_heads_rectangle(myhead).Width, get_heads_rectangle(myhead).Height), get_heads_rectangle(myhead), Color.White * myblink, rot_[2], new Vector2(get_heads_rectangle(myhead).Width / 2, get_heads_rectangle(myhead).Height / 2), SpriteEffects.None, 1f);
			}
			if (draw_[3])
			{
				spriteBatch.Draw(guns, new Rectangle((int)gunpos.X, (int)gunpos.Y, get_guns_rectangle(mygun.image).Width, get_guns_rectangle(mygun.image).Height), get_guns_rectangle(mygun.image), Color.White * myblink, rot_[3], new Vector2(get_guns_rectangle(mygun.image).Width / 2, get_guns_rectangle(mygun.image).Height / 2), SpriteEffects.None, 1f);
			}
		}
		for (int i = 0; i < bullet.Count<Bullet>(); i++)
		{
			if (bullet[i].active)
			{
				// Type 5 bullets always draw at 0.33 alpha. Other types are opaque while timer is
				// above 30, then fade with alpha timer * 0.03, so timer 20 gives 0.6 and timer 0
				// is invisible.
				if (bullet[i].type != 5)
				{
					if (bullet[i].timer > 30)
					{
						spriteBatch.Draw(bullets, new Rectangle((int)bullet[i].pos.X, (int)bullet[i].pos.Y, bullets_rectangles[bullet[i].type].Width, bullets_rectangles[bullet[i].type].Height), bullets_rectangles[bullet[i].type], Color.White, bullet[i].rot, new Vector2(bullets_rectangles[bullet[i].type].Width / 2, bullets_rectangles[bullet[i].type].Height / 2), bullet[i].reverse, 1f);
					}
					else
					{
						spriteBatch.Draw(bullets, new Rectangle((int)bullet[i].pos.X, (int)bullet[i].pos.Y, bullets_rectangles[bullet[i].type].Width, bullets_rectangles[bullet[i].type].Height), bullets_rectangles[bullet[i].type], Color.White * (bullet[i].timer * 3f * 0.01f), bullet[i].rot, new Vector2(bullets_rectangles[bullet[i].type].Width / 2, bullets_rectangles[bullet[i].type].Height / 2), bullet[i].reverse, 1f);
					}
				}
				else
				{
					spriteBatch.Draw(bullets, new Rectangle((int)bullet[i].pos.X, (int)bullet[i].pos.Y, bullets_rectangles[bullet[i].type].Width, bullets_rectangles[bullet[i].type].Height), bullets_rectangles[bullet[i].type], Color.White * 0.33f, bullet[i].rot, new Vector2(bullets_rectangles[bullet[i].type].Width / 2, bullets_rectangles[bullet[i].type].Height / 2), bullet[i].reverse, 1f);
				}
			}
		}
		
		int chunk;		
		for (chunk = 0; chunk < blood.Count<Blood>(); chunk++)
		{
			if (blood[chunk].active)
			{
				// Blood alpha is fading / 100, so fading 40 draws at 0.4.
				spriteBatch.Draw(bloods, new Rectangle((int)blood[chunk].pos.X, (int)blood[chunk].pos.Y, bloods_rectangles[blood[chunk].myrectangle].Width, bloods_rectangles[blood[chunk].myrectangle].Height), bloods_rectangles[blood[chunk].myrectangle], Color.White * (blood[chunk].fading * 0.01f), blood[chunk].rot, new Vector2(bloods_rectangles[blood[chunk].myrectangle].Width / 2, bloods_rectangles[blood[chunk].myrectangle].Height / 2), blood[chunk].reverse, 1f);
			}
		}
		
		int index = 0;
		for (index = 0; index < debris.Count<Debris>(); index++)
		{			
			if (debris[index].active)
			{
				// Debris using rectangle 56 draws at a flat 0.33 alpha while smokescreen_timer is
				// positive. Otherwise it fades by its fading value like other debris.
				if (debris[index].myrectangle == 56)
				{
					if (smokescreen_timer > 0)
					{
						// A piece whose fading has reached zero is deactivated here, yet the draw
						// below still runs this frame. Later frames skip it because active is
						// false.
						if (debris[index].fading <= 0f)
						{
							debris[index].active = false;
							debris[index].fading = 0f;
						}
						spriteBatch.Draw(debris_texture, new Rectangle((int)debris[index].pos.X, (int)debris[index].pos.Y, debris_rectangles[debris[index].myrectangle].Width, debris_rectangles[debris[index].myrectangle].Height), debris_rectangles[debris[index].myrectangle], Color.White * 0.33f, debris[index].rot, new Vector2(debris_rectangles[debris[index].myrectangle].Width / 2, debris_rectangles[debris[index].myrectangle].Height / 2), debris[index].reverse, 1f);						
					}
					else
					{
						spriteBatch.Draw(debris_texture, new Rectangle((int)debris[index].pos.X, (int)debris[index].pos.Y, debris_rectangles[debris[index].myrectangle].Width, debris_rectangles[debris[index].myrectangle].Height), debris_rectangles[debris[index].myrectangle], Color.White * (debris[index].fading * 0.01f), debris[index].rot, new Vector2(debris_rectangles[debris[index].myrectangle].Width / 2, debris_rectangles[debris[index].myrectangle].Height / 2), debris[index].reverse, 1f);
					}
				}
				else
				{
					spriteBatch.Draw(debris_texture, new Rectangle((int)debris[index].pos.X, (int)debris[index].pos.Y, debris_rectangles[debris[index].myrectangle].Width, debris_rectangles[debris[index].myrectangle].Height), debris_rectangles[debris[index].myrectangle], Color.White * (debris[index].fading * 0.01f), debris[index].rot, new Vector2(debris_rectangles[debris[index].myrectangle].Width / 2, debris_rectangles[debris[index].myrectangle].Height / 2), debris[index].reverse, 1f);
				}
			}
		}
		index = 0;

		for (index = 0; index < popups.Count<Popup>(); index++)
		{
			// Popups with lifespan 0 or less are skipped. Each popup is drawn three times: a black
			// copy 2 pixels up-left, a white copy 2 pixels down-right, then its own color at pos.
			// Every copy shifts X left by half the measured width, so pos marks the horizontal
			// centre.
			if (popups[index].lifespan > 0)
			{
				
				// The font steps through text, popup1, popup2 and popup3 as lifespan falls, then
				// back down, and alpha drops to 0.8, 0.6 and 0.4 at the end.
				if (popups[index].lifespan > 90)
				{
					spriteBatch.DrawString(text, popups[index].text, new Vector2(popups[index].pos.X - text.MeasureString(popups[index].text).X / 2f - 2f, popups[index].pos.Y - 2f), Color.Black);
					spriteBatch.DrawString(text, popups[index].text, new Vector2(popups[index].pos.X - text.MeasureString(popups[index].text).X / 2f + 2f, popups[index].pos.Y + 2f), Color.White);
					spriteBatch.DrawString(text, popups[index].text, new Vector2(popups[index].pos.X - text.MeasureString(popups[index].text).X / 2f, popups[index].pos.Y), popups[index].color);
				}
				else if (popups[index].lifespan > 80)
				{
					spriteBatch.DrawString(popup1, popups[index].text, new Vector2(popups[index].pos.X - popup1.MeasureString(popups[index].text).X / 2f - 2f, popups[index].pos.Y - 2f), Color.Black);
					spriteBatch.DrawString(popup1, popups[index].text, new Vector2(popups[index].pos.X - popup1.MeasureString(popups[index].text).X / 2f + 2f, popups[index].pos.Y + 2f), Color.White);
					spriteBatch.DrawString(popup1, popups[index].text, new Vector2(popups[index].pos.X - popup1.MeasureString(popups[index].text).X / 2f, popups[index].pos.Y), popups[index].color);
				}
				else if (popups[index].lifespan > 70)
				{
					spriteBatch.DrawString(popup2, popups[index].text, new Vector2(popups[index].pos.X - popup2.MeasureString(popups[index].text).X / 2f - 2f, popups[index].pos.Y - 2f), Color.Black);
					spriteBatch.DrawString(popup2, popups[index].text, new Vector2(popups[index].pos.X - popup2.MeasureString(popups[index].text).X / 2f + 2f, popups[index].pos.Y + 2f), Color.White);
					spriteBatch.DrawString(popup2, popups[index].text, new Vector2(popups[index].pos.X - popup2.MeasureString(popups[index].text).X / 2f, popups[index].pos.Y), popups[index].color);
				}
				else if (popups[index].lifespan > 30)
				{
					spriteBatch.DrawString(popup3, popups[index].text, new Vector2(popups[index].pos.X - popup3.MeasureString(popups[index].text).X / 2f - 2f, popups[index].pos.Y - 2f), Color.Black);
					spriteBatch.DrawString(popup3, popups[index].text, new Vector2(popups[index].pos.X - popup3.MeasureString(popups[index].text).X / 2f + 2f, popups[index].pos.Y + 2f), Color.White);
					spriteBatch.DrawString(popup3, popups[index].text, new Vector2(popups[index].pos.X - popup3.MeasureString(popups[index].text).X / 2f, popups[index].pos.Y), popups[index].color);
				}
				else if (popups[index].lifespan > 20)
				{
					spriteBatch.DrawString(popup2, popups[index].text, new Vector2(popups[index].pos.X - popup2.MeasureString(popups[index].text).X / 2f - 2f, popups[index].pos.Y - 2f), Color.Black * 0.8f);
					spriteBatch.DrawString(popup2, popups[index].text, new Vector2(popups[index].pos.X - popup2.MeasureString(popups[index].text).X / 2f + 2f, popups[index].pos.Y + 2f), Color.White * 0.8f);
					spriteBatch.DrawString(popup2, popups[index].text, new Vector2(popups[index].pos.X - popup2.MeasureString(popups[index].text).X / 2f, popups[index].pos.Y), popups[index].color * 0.8f);
				}
				else if (popups[index].lifespan > 10)
				{
					spriteBatch.DrawString(popup1, popups[index].text, new Vector2(popups[index].pos.X - popup1.MeasureString(popups[index].text).X / 2f - 2f, popups[index].pos.Y - 2f), Color.Black * 0.6f);
					spriteBatch.DrawString(popup1, popups[index].text, new Vector2(popups[index].pos.X - popup1.MeasureString(popups[index].text).X / 2f + 2f, popups[index].pos.Y + 2f), Color.White * 0.6f);
					spriteBatch.DrawString(popup1, popups[index].text, new Vector2(popups[index].pos.X - popup1.MeasureString(popups[index].text).X / 2f, popups[index].pos.Y), popups[index].color * 0.6f);
				}
				else
				{
					spriteBatch.DrawString(text, popups[index].text, new Vector2(popups[index].pos.X - text.MeasureString(popups[index].text).X / 2f - 2f, popups[index].pos.Y - 2f), Color.Black * 0.4f);
					spriteBatch.DrawString(text, popups[index].text, new Vector2(popups[index].pos.X - text.MeasureString(popups[index].text).X / 2f + 2f, popups[index].pos.Y + 2f), Color.White * 0.4f);
					spriteBatch.DrawString(text, popups[index].text, new Vector2(popups[index].pos.X - text.MeasureString(popups[index].text).X / 2f, popups[index].pos.Y), popups[index].color * 0.4f);
				}
			}
		}
		// Gun id 4 shows no ammo icons. Each icon uses the bullet rectangle indexed by mygun.id,
		// stretched 2 times wide and 4 times tall and turned -1.57 radians, about a quarter turn.
		if (mygun.id != 4)
		{
			// Ammo icons form a grid with 10 icons per row. Icons are spaced
			// 10 pixels across and 5 pixels down per row. For example, i = 2 *
			// 10 + 1 sits in column 1 of row 2, 10 pixels below the first row.
			for (int i = 0; i < ammo; i++)
			{
				spriteBatch.Draw(bullets, new Rectangle((int)top_left.X + 610 + i % 10 * 10, (int)top_left.Y + 75 + (i - i % 10) / 10 * 5, bullets_rectangles[mygun.id].Width * 2, bullets_rectangles[mygun.id].Height * 4), bullets_rectangles[mygun.id], Color.White * 0.85f, -1.57f, new Vector2(bullets_rectangles[mygun.id].Width / 2, bullets_rectangles[mygun.id].Height / 2), SpriteEffects.None, 1f);
			}
		}
		//special1
		if (!(special1 == -1))
		{
			// A special is drawn white only when its cooldown is exactly 0f, and gray for any
			// other value.
			if (special1_cooldown == 0f)
			{
				// Specials sit at top_left plus (500, 75) and (550, 75), perks 50 pixels below
				// them at y 125. All are drawn at half size by passing true.
				this.draw_special(special1, new Vector2((int)this.top_left.X + 500, (int)this.top_left.Y + 75), Color.White, true);
			}
			else
			{
				this.draw_special(special1, new Vector2((int)this.top_left.X + 500, (int)this.top_left.Y + 75), Color.Gray, true);
			}
		}
		//special2
		if (!(special2 == -1))
		{
			if (special2_cooldown == 0f)
			{
				this.draw_special(special2, new Vector2((int)this.top_left.X + 550, (int)this.top_left.Y + 75), Color.White, true);
			}
			else
			{
				this.draw_special(special2, new Vector2((int)this.top_left.X + 550, (int)this.top_left.Y + 75), Color.Gray, true);
			}
		}
		//perk1
		if (!(perk1 == -1))
		{
			this.draw_perk(perk1, new Vector2((int)this.top_left.X + 500, (int)this.top_left.Y + 125), true);
		}
		//perk2
		if (!(perk2 == -2))
		{
			this.draw_perk(perk2, new Vector2((int)this.top_left.X + 550, (int)this.top_left.Y + 125), true);
		}

		// The trial box is a fixed 600 by 150 rectangle at 75% opacity and is not offset by
		// top_left. The three message lines and the prompt are centred on x 400 at 30-pixel steps
		// inside it.
		spriteBatch.Draw(black, new Rectangle(100, 300, 600, 150), Color.White * 0.75f);
		// trial_fade_in scales the alpha of the three message lines, while the prompt always draws
		// at full alpha.
		drawLayeredText(text, trial_text[trial_display], new Vector2(400, 320), Color.Red, trial_fade_in);
		drawLayeredText(text, trial_text[trial_display+1], new Vector2(400, 350), Color.Red, trial_fade_in);
		drawLayeredText(text, trial_text[trial_display+2], new Vector2(400, 380), Color.Red, trial_fade_in);
		drawLayeredText(text, "Press A to Continue", new Vector2(400, 410), Color.GreenYellow, 1f);
	}
}

/// <summary>
/// Draws text centred on pos in both axes as three layers: a white copy 2 pixels up, a gray copy 2
/// pixels down, then color on top. Each layer is multiplied by fade, so fade 0.5 halves all three
/// alphas.
/// </summary>
public void drawLayeredText(SpriteFont font, string text, Vector2 pos, Color color, float fade)
{
	spriteBatch.DrawString(font, text, new Vector2(pos.X - font.MeasureString(text).X / 2f, pos.Y - 2f - font.MeasureString(text).Y / 2f), Color.White * fade);
	spriteBatch.DrawString(font, text, new Vector2(pos.X - font.MeasureString(text).X / 2f, pos.Y + 2f - font.MeasureString(text).Y / 2f), Color.Gray * fade);
	spriteBatch.DrawString(font, text, new Vector2(pos.X - font.MeasureString(text).X / 2f, pos.Y - font.MeasureString(text).Y / 2f), color * fade);
}

/// <summary>
/// Sets an 800 by 480 viewport at the origin, plus a perspective projection with a 45 degree field
/// of view, a fixed 4:3 aspect ratio, near plane 1 and far plane 10000.
/// </summary>
public void cameraSetup()
{
	view.Width = 800;
	view.Height = 480;
    view.X = 0;
    view.Y = 0;
    projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, 4f / 3f, 1f, 10000f);
}

/// <summary>
/// Id -1 draws nothing. With half false the icon is drawn at full size and opacity, centred on pos.
/// With half true the destination rectangle is half the source size and alpha is 0.5. The origin is
/// the source rectangle's centre in both cases, so pos stays the icon's centre.
/// </summary>
public void draw_perk(int id, Vector2 pos, bool half)
{
	if (id != -1)
	{
		if (!half)
		{
			this.spriteBatch.Draw(this.perk_image, pos, this.perks[id].image, Color.White, 0f, new Vector2(this.perks[id].image.Width / 2, this.perks[id].image.Height / 2), 1f, SpriteEffects.None, 1f);
			return;
		}
		this.spriteBatch.Draw(this.perk_image, new Rectangle((int)pos.X, (int)pos.Y, this.perks[id].image.Width / 2, this.perks[id].image.Height / 2), this.perks[id].image, Color.White * 0.5f, 0f, new Vector2(this.perks[id].image.Width / 2, this.perks[id].image.Height / 2), SpriteEffects.None, 1f);
	}
}

/// <summary>
/// Alpha is medal_timer / 100, so medal_timer 100 is opaque and 50 is half transparent. id must be
/// a valid medals index, since there is no -1 check here.
/// </summary>
public void draw_medal(int id, Vector2 pos)
{
	this.spriteBatch.Draw(this.medal_image, pos, this.medals[id].image, Color.White * (medal_timer * 0.01f), 0f, new Vector2(this.medals[id].image.Width / 2, this.medals[id].image.Height / 2), 1f, SpriteEffects.None, 1f);
}

/// <summary>
/// Same layout and -1 rule as draw_perk, except the caller's tint sets color and opacity, and the
/// half-size form keeps that tint with no extra fade.
/// </summary>
public void draw_special(int id, Vector2 pos, Color tint, bool half)
{
	if (id != -1)
	{
		if (!half)
		{
			this.spriteBatch.Draw(this.special_image, pos, this.specials[id].image, tint, 0f, new Vector2(this.specials[id].image.Width / 2, this.specials[id].image.Height / 2), 1f, SpriteEffects.None, 1f);
			return;
		}
		this.spriteBatch.Draw(this.special_image, new Rectangle((int)pos.X, (int)pos.Y, this.specials[id].image.Width / 2, this.specials[id].image.Height / 2), this.specials[id].image, tint, 0f, new Vector2(this.specials[id].image.Width / 2, this.specials[id].image.Height / 2), SpriteEffects.None, 1f);
	}
}

/// <summary>
/// Entries with amt -1 are free slots and are skipped. Each live entry is drawn as "+amt" at
/// top_left plus (400 + pos.X, 100), so it slides left from the screen's middle.
/// </summary>
public void draw_xp_que()
{
	for (int i = 0; i < this.xp_que.Count<Game1.new_xp>(); i++)
	{
		if (this.xp_que[i].amt != -1)
		{
			// Moving 4 pixels per call means an entry needs 100 calls to travel from 0 to -400.
			this.xp_que[i].pos.X = this.xp_que[i].pos.X - 4f;
			// Alpha is (150 + pos.X / 4) / 100, truncated to an integer before scaling: 1.5 at
			// pos.X 0, 1.0 at -200 and 0.5 at -400.
			this.spriteBatch.DrawString(this.text2, "+" + this.xp_que[i].amt, new Vector2(this.top_left.X + 400f + this.xp_que[i].pos.X, this.top_left.Y + 100f), Color.Purple * ((150 + (int)(this.xp_que[i].pos.X / 4f)) * 0.01f));
			// Once the entry reaches -400 its amount is credited to xp and xp_flash_timer is set
			// to 15. Setting amt to -1 frees the slot so add_to_xp_que can reuse it.
			if (this.xp_que[i].pos.X <= -400f)
			{
				this.xp += this.xp_que[i].amt;
				this.xp_flash_timer = 15;
				this.xp_que[i].amt = -1;
			}
		}
	}
}

/// <summary>
/// The medal count is incremented even when no slot is free. The id is queued only in the first
/// medal_que slot holding -1, so with a full queue the id is not queued.
/// </summary>
public void add_medal(int id)
{
	this.medals[id].count++;
	for (int i = 0; i < this.medal_que.Count<int>(); i++)
	{
		if (this.medal_que[i] == -1)
		{
			this.medal_que[i] = id;
			break;
		}
	}
}

/// <summary>
/// The sound plays before the search for a slot, so it still plays when every slot is taken and the
/// amount is dropped. A free slot gets pos reset to zero, the start point draw_xp_que slides it
/// left from.
/// </summary>
public void add_to_xp_que(int amt)
{
	this.play_sound_nearby(9, this.bodypos);
	for (int i = 0; i < this.xp_que.Count<Game1.new_xp>(); i++)
	{
		if (this.xp_que[i].amt == -1)
		{
			this.xp_que[i].pos = new Vector2(0f, 0f);
			this.xp_que[i].amt = amt;
			return;
		}
	}
}

}
}
