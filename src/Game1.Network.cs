/*
 * Reads every pending packet for one local gamer and applies the messages from remote gamers to
 * the local game state. Each packet is a run of messages, each led by a type byte, and the inner
 * loop keeps reading type bytes until a type-1 player-state message ends the packet. Remote
 * players are matched by comparing the sender with theGamer on entries of otherPlayers; most
 * handlers read all their bytes first and do nothing more when no match is found. Handlers create
 * bullets, debris, blood, popups and medals through the game's helpers and change shared fields
 * such as life, current_level, mykills and the zombie lists. Any exception while reading sends the
 * game back to the menu and disposes the network session.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using System.Linq;
using Microsoft.Xna.Framework.Storage;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Net;

namespace blockops
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// All reads go through the packetReader field, which each ReceiveData call refills, so one
        /// packet must be fully parsed before the outer loop takes the next.
        /// </summary>
        public void ReceiveNetworkData(LocalNetworkGamer gamer, GameTime gameTime)
		{
			try
			{
				while (gamer.IsDataAvailable)
				{
					NetworkGamer sender;

					gamer.ReceiveData(packetReader, out sender);
					
					// Packets from local gamers are skipped unread, so this machine does not
					// replay its own messages; the next ReceiveData call overwrites them.
					if ((sender != null) && (!sender.IsLocal))
					{
						bool done = false;

						// Only case 1 sets done. After any other message the loop reads the next
						// byte as another type, so a type-1 message has to close each packet. A
						// packet that ends without one runs the reader past its end, which throws
						// and lands in the catch block. A type byte with no matching case is
						// skipped, and the byte after it is read as a type.
						while (!done)
						{
							int msg_type = packetReader.ReadByte();

							switch (msg_type)
							{
								case 1:
									if (sender != null)
									{
										// Type 1 layout: X and Y as half floats, life byte, head
										// byte, kills as Int16, gun image byte, body-facing byte,
										// gun-facing byte, gun angle byte. These are decoded into
										// a scratch tempPlayer, which is then either added as a
										// new player or copied field by field onto the stored one.
										tempPlayer temp_player = new tempPlayer(this);
										HalfSingle packHalf = new HalfSingle();

										// A half float keeps about 11 significant bits, so
										// positions from 2048 to 4096 arrive in steps of 2, and
										// values above 65504 cannot be represented.
										packHalf.PackedValue = packetReader.ReadUInt16();
										temp_player.bodypos.X = packHalf.ToSingle();
										packHalf.PackedValue = packetReader.ReadUInt16();
										temp_player.bodypos.Y = packHalf.ToSingle();

										temp_player.life = packetReader.ReadByte();

										int temp_head = packetReader.ReadByte();

										// The body index is not sent. Every type-1 message sets it
										// to 0, and the stored player gets that 0 when fields are
										// copied below.
										temp_player.mybody = 0;
										temp_player.kills = packetReader.ReadInt16();
										temp_player.mygunimage = packetReader.ReadByte();
										temp_player.mygun = determine_gun_from_image(temp_player.mygunimage);

										// When mygun is 3, the received head byte is dropped and
										// head 1 is used instead.
										if (temp_player.mygun == 3)
										{
											temp_player.myhead = 1;
										}
										else
										{
											temp_player.myhead = temp_head;
										}

										Alpha8 packUniform = new Alpha8();
										packUniform.PackedValue = packetReader.ReadByte();
										// A facing byte of 1 means unflipped; every other value,
										// including 0, flips the sprite.
										if (packUniform.PackedValue == 1)
										{
											temp_player.reverse = SpriteEffects.None;
										}
										else
										{
											temp_player.reverse = SpriteEffects.FlipHorizontally;
										}

										packUniform = new Alpha8();
										packUniform.PackedValue = packetReader.ReadByte();
										if (packUniform.PackedValue == 1)
										{
											temp_player.gun_reverse = SpriteEffects.None;
										}
										else
										{
											temp_player.gun_reverse = SpriteEffects.FlipHorizontally;
										}

										byte tiny_rot = 0;

										tiny_rot = packetReader.ReadByte();
										// The angle byte covers one full turn in 256 steps of
										// about 0.0245 rad. For example, 64 becomes 1.5708, a
										// quarter turn, and 192 becomes 4.7124.
										float byte_rot = tiny_rot * 6.2831855f / 256;

										temp_player.gunrot = byte_rot;
										temp_player.theGamer = sender;

										// The lookup compares NetworkGamer references against
										// theGamer and passes over null slots. A result of -1
										// means this sender has no entry yet.
										int gamer_exists = -1;

										for (int i = 0; i < otherPlayers.Count(); i++)
										{
											if (otherPlayers[i] != null)
											{
												if (otherPlayers[i].theGamer == temp_player.theGamer)
												{
													gamer_exists = i;

													break;
												}
											}
										}

										// An unknown sender gets a new entry through
										// Add_Temp_Camera. The joining packet's state is used only
										// there, and none of the hit, death or kill logic below
										// runs for it.
										if (gamer_exists == -1)
										{
											Add_Temp_Camera(temp_player);
											Add_Message(temp_player.theGamer.Gamertag + " joined the fight.");
										}
										else
										{
											// This counter is reset to 0 on every type-1 message
											// from this sender.
											otherPlayers[gamer_exists].lastMessageReceived = 0;

											if (otherPlayers[gamer_exists].life != temp_player.life)
											{
												// Blood and got_hit fire only when life drops from a
												// non-zero value; rising, or moving away from 0,
												// gives no hit effect. For example, a drop from 80
												// to 60 gives 3 blood spots inside the body
												// rectangle around the position from before this
												// update.
												if ((otherPlayers[gamer_exists].life != 0) && (otherPlayers[gamer_exists].life > temp_player.life))
												{
													Vector2 debrispos = new Vector2(0, 0);

													for (int i = 0; i < 3; i++)
													{
														debrispos.X = R.Next((int)(otherPlayers[gamer_exists].bodypos.X - get_bodies_rectangle(otherPlayers[gamer_exists].mybody).Width / 2), (int)(otherPlayers[gamer_exists].bodypos.X + get_bodies_rectangle(otherPlayers[gamer_exists].mybody).Width / 2));
														debrispos.Y = R.Next((int)(otherPlayers[gamer_exists].bodypos.Y - get_bodies_rectangle(otherPlayers[gamer_exists].mybody).Height / 2), (int)(otherPlayers[gamer_exists].bodypos.Y + get_bodies_rectangle(otherPlayers[gamer_exists].mybody).Height / 2));
														Add_Blood(2, debrispos);
													}

													otherPlayers[gamer_exists].got_hit = 50;
												}
											}

											// The position is copied before the respawn and death
											// checks. On respawn, old_position therefore takes the
											// new position, while the death blood below uses the
											// older old_position.
											otherPlayers[gamer_exists].bodypos = temp_player.bodypos;

											// Life going from 0 or below to above 0 counts as a
											// respawn, and the killer name is cleared.
											if ((otherPlayers[gamer_exists].life <= 0) && (temp_player.life > 0))
											{
												otherPlayers[gamer_exists].killed_by = "";
												otherPlayers[gamer_exists].old_position = otherPlayers[gamer_exists].bodypos;
											}

											// Life going from above 0 to 0 or below counts as a
											// death. The check uses the stored life, which is only
											// overwritten at the end of this block.
											if ((otherPlayers[gamer_exists].life > 0) && (temp_player.life <= 0))
											{
												Vector2 debrispos = new Vector2(0, 0);

												for (int i = 0; i < 30; i++)
												{
													debrispos.X = R.Next((int)(otherPlayers[gamer_exists].old_position.X - get_bodies_rectangle(otherPlayers[gamer_exists].mybody).Width / 2), (int)(otherPlayers[gamer_exists].old_position.X + get_bodies_rectangle(otherPlayers[gamer_exists].mybody).Width / 2));
													debrispos.Y = R.Next((int)(otherPlayers[gamer_exists].old_position.Y - get_bodies_rectangle(otherPlayers[gamer_exists].mybody).Height / 2), (int)(otherPlayers[gamer_exists].old_position.Y + get_bodies_rectangle(otherPlayers[gamer_exists].mybody).Height / 2));
													Add_Blood(2, debrispos);
												}

												// Kill messages, medals and rewards run only when
												// current_level is negative; on other levels a death
												// gives just the 30 blood spots.
												if (current_level < 0)
												{
													// The killed_by value on the stored record decides
													// whether the local player gets credit; nothing in
													// this packet does.
													if (otherPlayers[gamer_exists].killed_by == "player")
													{
														// Levels -1 to -3 count mykills and can pay a coin.
														// Levels below -3 instead check the flag distance
														// for medal 14.
														if ((current_level >= -3) && (current_level < 0))
														{
															mykills++;

															// Money is capped below 99. A coin is given only
															// when mykills exactly equals 20 or
															// 45, so each threshold pays out once.
															if ((money < 99) && ((mykills == 20) || (mykills == 45)))
															{
																Add_Popup(bodypos, 60, announce[0], announce_color[0]);
																money++;
															}
														}
														else
														{
															// Medal 14 is given when the victim's position,
															// already updated from this packet, is within
															// FLAG_SCORE_DISTANCE of flagpos.
															if ((Vector2.Distance(otherPlayers[gamer_exists].bodypos, flagpos) <= FLAG_SCORE_DISTANCE))
															{
																add_medal(14);
															}
														}

														// killcount is compared with exact values, so each
														// streak medal (3, 5, 10 and 15 kills) is given once
														// until killcount goes back to 0. In this method,
														// that reset happens only in the type-10 respawn
														// path.
														killcount++;

														// Medal 5 needs a running local special or the
														// victim's special_death flag. Medal 13 needs a
														// running special timer on the victim.
														if ((special1_timer > 0.0f) || (special2_timer > 0.0f) || (otherPlayers[gamer_exists].special_death))
														{
															add_medal(5);
														}

														if (otherPlayers[gamer_exists].special_timer > 0)
														{
															add_medal(13);
														}

														if (killcount == 15)
														{
															add_medal(12);
														}

														if (killcount == 10)
														{
															add_medal(11);
														}

														if (killcount == 5)
														{
															add_medal(10);
														}

														if (killcount == 3)
														{
															add_medal(9);
														}

														// These three checks use the local player's own
														// life: medal 8 needs exactly 100, medal 4 needs 0
														// or below, and medal 3 needs life above 0 and below
														// 50.
														if (life == 100)
														{
															add_medal(8);
														}

														if (jump_time > 0)
														{
															add_medal(7);
														}

														if (otherPlayers[gamer_exists].mylegs == 9)
														{
															add_medal(6);
														}

														if (life <= 0)
														{
															add_medal(4);
														}

														if ((life > 0) && (life < 50))
														{
															add_medal(3);
														}

														if (otherPlayers[gamer_exists].headshot_last == true)
														{
															add_medal(2);
														}

														// Medal 1 reads the victim's stored life, which
														// still holds its value from before the death. It is
														// therefore given when a victim goes from exactly
														// 100 to dead in one update.
														if (otherPlayers[gamer_exists].life == 100)
														{
															add_medal(1);
														}

														// The first-blood medal is paid once. The flag is
														// cleared here and also when a kill by someone else
														// is reported.
														if (firstblood_reward == true)
														{
															add_medal(0);
															firstblood_reward = false;
														}

														Add_Message("You killed " + otherPlayers[gamer_exists].theGamer + " !");
														xp += 50;

														// Perk 2 refills life to lifemax. Perk 7 cuts each
														// special cooldown by 10 only while that special is
														// not running, clamped at 0, so a cooldown of 6
														// becomes 0 rather than -4.
														if (perkCheck(2))
														{
															life = lifemax;
														}

														if (perkCheck(7))
														{
															if (special1_timer == 0.0f)
															{
																special1_cooldown -= 10;

																if (special1_cooldown < 0.0f)
																{
																	special1_cooldown = 0.0f;
																}
															}

															if (special2_timer == 0.0f)
															{
																special2_cooldown -= 10;

																if (special2_cooldown < 0.0f)
																{
																	special2_cooldown = 0.0f;
																}
															}
														}
													}
													else
													{
														// An empty killed_by means no one is credited, and
														// the death is reported as a fall.
														if (otherPlayers[gamer_exists].killed_by != "")
														{
															firstblood_reward = false;
															Add_Message(otherPlayers[gamer_exists].killed_by + " killed " + otherPlayers[gamer_exists].theGamer + " !");
														}
														else
														{
															Add_Message("Falling killed " + otherPlayers[gamer_exists].theGamer + " !");
														}
													}
												}
											}

											// Copying the received fields last keeps the
											// comparisons above working on the previous state.
											otherPlayers[gamer_exists].kills = temp_player.kills;
											otherPlayers[gamer_exists].life = temp_player.life;
											otherPlayers[gamer_exists].mybody = temp_player.mybody;
											otherPlayers[gamer_exists].myhead = temp_player.myhead;
											otherPlayers[gamer_exists].mygun = temp_player.mygun;
											otherPlayers[gamer_exists].reverse = temp_player.reverse;
											otherPlayers[gamer_exists].gun_reverse = temp_player.gun_reverse;
											otherPlayers[gamer_exists].gunrot = temp_player.gunrot;
											// The head turns half as far as the gun. Angles above
											// 3.14 are first shifted down by 6.28 so the head
											// turns the short way: gunrot 4.7124 gives headrot
											// -0.7838 instead of 2.3562.
											otherPlayers[gamer_exists].headrot = otherPlayers[gamer_exists].gunrot * 0.5f;
											otherPlayers[gamer_exists].mygunimage = temp_player.mygunimage;

											if (otherPlayers[gamer_exists].gunrot > 3.14f)
											{
												otherPlayers[gamer_exists].headrot = (otherPlayers[gamer_exists].gunrot - 6.28f) * 0.5f;
											}
										}
									}

									// This ends parsing of the current packet; see the loop
									// condition.
									done = true;
									break;
								case 2:
									if (sender != null)
									{
										// Type 2 is a shot: angle byte, gun-facing byte, weapon
										// byte. The bytes are read before the lookup, so the
										// stream stays aligned even when the sender is unknown and
										// nothing is fired.
										tempPlayer temp_player = new tempPlayer(this);

										temp_player.theGamer = sender;

										byte tiny_rot = 0;

										tiny_rot = packetReader.ReadByte();
										float byte_rot = tiny_rot * 6.2831855f / 256;

										temp_player.gunrot = byte_rot;

										Alpha8 packUniform = new Alpha8();
										packUniform.PackedValue = packetReader.ReadByte();
										if (packUniform.PackedValue == 1)
										{
											temp_player.gun_reverse = SpriteEffects.None;
										}
										else
										{
											temp_player.gun_reverse = SpriteEffects.FlipHorizontally;
										}

										int from_weapon = packetReader.ReadByte();

										int gamer_exists = -1;

										for (int i = 0; i < otherPlayers.Count(); i++)
										{
											if (otherPlayers[i] != null)
											{
												if (otherPlayers[i].theGamer == temp_player.theGamer)
												{
													gamer_exists = i;

													break;
												}
											}
										}

										if (gamer_exists > -1)
										{
											// muzzle_time is set to 5, and the same 5 is
											// subtracted from gunpos.X.
											otherPlayers[gamer_exists].muzzle_time = 5;
											otherPlayers[gamer_exists].gunpos.X -= otherPlayers[gamer_exists].muzzle_time;

											// Gun values below 3 play sound 4, gun 3 plays sound
											// 2, gun 4 plays sound 11, and any other value plays
											// nothing.
											if (otherPlayers[gamer_exists].mygun < 3)
											{
												play_sound_nearby(4, otherPlayers[gamer_exists].bodypos);
											}
											else
											{
												if (otherPlayers[gamer_exists].mygun == 3)
												{
													play_sound_nearby(2, otherPlayers[gamer_exists].bodypos);
												}
												else
												{
													if (otherPlayers[gamer_exists].mygun == 4)
													{
														play_sound_nearby(11, otherPlayers[gamer_exists].bodypos);
													}
												}
											}

											// Bullets start at the point lerp_amount of the way
											// from old_position to bodypos, not at the raw last
											// position.
											Vector2 lerp_bodypos = Vector2.Lerp(otherPlayers[gamer_exists].old_position, otherPlayers[gamer_exists].bodypos, lerp_amount);

											// The facing flag comes from this packet. Unflipped
											// shots start 10 right of the gun and use the angle as
											// sent; flipped ones start 10 left and add 3.14 to the
											// angle. Gun 0 fires five pellets at offsets 0, ±0.06
											// and ±0.15 rad, and gun 1 fires one with no x offset.
											// Guns 2 and 3 start 15 higher, and gun 4 fires bullet
											// type 7 from 5 lower. Gun 3 passes 0 where the others
											// pass 10.
											if (temp_player.gun_reverse == SpriteEffects.None)
											{
												if (otherPlayers[gamer_exists].mygun == 0)
												{
													Add_Bullet(0, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X + 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y), temp_player.gunrot, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
													Add_Bullet(0, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X + 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y), temp_player.gunrot + 0.15f, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
													Add_Bullet(0, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X + 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y), temp_player.gunrot - 0.15f, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
													Add_Bullet(0, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X + 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y), temp_player.gunrot + 0.06f, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
													Add_Bullet(0, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X + 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y), temp_player.gunrot - 0.06f, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
												}

												if (otherPlayers[gamer_exists].mygun == 1)
												{
													Add_Bullet(1, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y), temp_player.gunrot, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
												}

												if (otherPlayers[gamer_exists].mygun == 2)
												{
													Add_Bullet(2, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X + 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y - 15), temp_player.gunrot, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
												}

												if (otherPlayers[gamer_exists].mygun == 3)
												{
													Add_Bullet(3, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X + 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y - 15), temp_player.gunrot, 0, SpriteEffects.None, from_weapon, sender.Gamertag);
												}

												if (otherPlayers[gamer_exists].mygun == 4)
												{
													Add_Bullet(7, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X + 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y + 5), temp_player.gunrot, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
												}
											}
											else
											{
												if (otherPlayers[gamer_exists].mygun == 0)
												{
													Add_Bullet(0, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X - 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y), 3.14f + temp_player.gunrot, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
													Add_Bullet(0, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X - 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y), 3.14f + temp_player.gunrot + 0.15f, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
													Add_Bullet(0, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X - 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y), 3.14f + temp_player.gunrot - 0.15f, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
													Add_Bullet(0, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X - 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y), 3.14f + temp_player.gunrot + 0.06f, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
													Add_Bullet(0, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X - 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y), 3.14f + temp_player.gunrot - 0.06f, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
												}

												if (otherPlayers[gamer_exists].mygun == 1)
												{
													Add_Bullet(1, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y), 3.14f + temp_player.gunrot, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
												}

												if (otherPlayers[gamer_exists].mygun == 2)
												{
													Add_Bullet(2, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X - 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y - 15), 3.14f + temp_player.gunrot, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
												}

												if (otherPlayers[gamer_exists].mygun == 3)
												{
													Add_Bullet(3, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X - 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y - 15), 3.14f + temp_player.gunrot, 0, SpriteEffects.None, from_weapon, sender.Gamertag);
												}

												if (otherPlayers[gamer_exists].mygun == 4)
												{
													Add_Bullet(7, new Vector2(otherPlayers[gamer_exists].gunpos.X + lerp_bodypos.X - 10, otherPlayers[gamer_exists].gunpos.Y + lerp_bodypos.Y + 5), 3.14f + temp_player.gunrot, 10, SpriteEffects.None, from_weapon, sender.Gamertag);
												}
											}

											// Casings are ejected for every gun except 3. They use
											// the stored gun_reverse and gunrot from the last
											// type-1 message, not this packet's values.
											if (otherPlayers[gamer_exists].mygun != 3)
											{
												shoot_player_gun_casing(otherPlayers[gamer_exists].bodypos, otherPlayers[gamer_exists].gunpos, otherPlayers[gamer_exists].gun_reverse, otherPlayers[gamer_exists].gunrot);
											}
										}
									}
									break;
								case 3:
									if (sender != null)
									{
										// Type 3 carries one byte selecting a special. Each value
										// from 0 to 9 shows debris and gives a timer; any other
										// value leaves special_timer at 0, so nothing shows and
										// the stored timer is kept.
										tempPlayer temp_player = new tempPlayer(this);
										temp_player.theGamer = sender;
										int from_weapon = packetReader.ReadByte();
										int special_timer = 0;

										int gamer_exists = -1;

										for (int i = 0; i < otherPlayers.Count(); i++)
										{
											if (otherPlayers[i] != null)
											{
												if (otherPlayers[i].theGamer == temp_player.theGamer)
												{
													gamer_exists = i;

													break;
												}
											}
										}

										if (gamer_exists > -1)
										{
											switch (from_weapon)
											{
												case 0:
													specialdebris(otherPlayers[gamer_exists].bodypos, 31);
													special_timer = 10;
													break;
												case 1:
													specialdebris(otherPlayers[gamer_exists].bodypos, 30);
													special_timer = 5;
													break;
												case 2:
													specialdebris(otherPlayers[gamer_exists].bodypos, 54);
													special_timer = 2;
													break;
												case 3:
													// Specials 3 and 5 also set shield or vanish to 200,
													// overwriting the current value rather than adding
													// to it.
													otherPlayers[gamer_exists].shield = 200;
													specialdebris(otherPlayers[gamer_exists].bodypos, 50);
													special_timer = 5;
													break;
												case 4:
													specialdebris(otherPlayers[gamer_exists].bodypos, 30);
													special_timer = 4;
													break;
												case 5:
													otherPlayers[gamer_exists].vanish = 200;
													specialdebris(otherPlayers[gamer_exists].bodypos, 31);
													special_timer = 5;
													break;
												case 6:
													special_timer = 2;
													specialdebris(otherPlayers[gamer_exists].bodypos, 31);
													break;
												case 7:
													special_timer = 1;
													specialdebris(otherPlayers[gamer_exists].bodypos, 30);
													break;
												case 8:
													special_timer = 8;
													Add_Debris(56, otherPlayers[gamer_exists].bodypos);
													specialdebris(otherPlayers[gamer_exists].bodypos, 31);
													break;
												case 9:
													special_timer = 6;
													specialdebris(otherPlayers[gamer_exists].bodypos, 31);
													break;
											}

											// The stored timer only grows. With 5 stored, a
											// special giving 2 leaves it at 5, and one giving 10
											// raises it to 10.
											if (special_timer > otherPlayers[gamer_exists].special_timer)
											{
												otherPlayers[gamer_exists].special_timer = special_timer;
											}
										}
									}

									break;
								case 4:
									// Type 4 is an item pickup, sent as one byte naming the item.
									// It is applied only if the sender is known and the byte
									// indexes both announce and announce_color; all item effects
									// below sit inside that check.
									int special_item = packetReader.ReadByte();

									int player_getting_item = -1;

									for (int i = 0; i < otherPlayers.Count(); i++)
									{
										if (otherPlayers[i] != null)
										{
											if (otherPlayers[i].theGamer == sender)
											{
												player_getting_item = i;

												break;
											}
										}
									}

									if ((player_getting_item > -1) && (special_item < announce.Count()) && (special_item < announce_color.Count()))
									{
										// Every item except 10 gets a popup at the player's own
										// position.
										if (special_item != 10)
										{
											Add_Popup(otherPlayers[player_getting_item].bodypos, 100, announce[special_item], announce_color[special_item]);
										}
										else
										{
											// Item 10 also heals the local player by
											// a third of lifemax, capped at lifemax. With lifemax
											// 100 that gives +33. This only happens on
											// non-negative levels and while the local player is
											// alive.
											Add_Popup(new Vector2(otherPlayers[player_getting_item].bodypos.X, otherPlayers[player_getting_item].bodypos.Y + 50), 100, announce[special_item], announce_color[special_item]);

											for (int i = 0; i < 10; i++)
											{
												Vector2 debrispos = new Vector2(0, 0);
												debrispos.X = R.Next((int)(otherPlayers[player_getting_item].bodypos.X - get_bodies_rectangle(otherPlayers[player_getting_item].mybody).Width / 2), (int)(otherPlayers[player_getting_item].bodypos.X + get_bodies_rectangle(otherPlayers[player_getting_item].mybody).Width / 2));
												debrispos.Y = R.Next((int)(otherPlayers[player_getting_item].bodypos.Y - get_bodies_rectangle(otherPlayers[player_getting_item].mybody).Height / 2), (int)(otherPlayers[player_getting_item].bodypos.Y + get_bodies_rectangle(otherPlayers[player_getting_item].mybody).Height / 2));
												Add_Debris(54, debrispos);
											}

											if ((current_level >= 0) && (life > 0))
											{
												Add_Popup(new Vector2(bodypos.X - get_bodies_rectangle(mybody).Width, bodypos.Y - 50), 100, "+" + (int)(lifemax * 0.33f), Color.Green);
												life += (int)(lifemax * 0.33f);
												
												if (life > lifemax)
												{
													life = lifemax;
												}
											}
										}

										// Timed item effects add to the remote player's counters,
										// so repeated pickups stack: two type-5 pickups add 600 to
										// double_damage. Only ice_block is set rather than added.
										if (special_item == 3)
										{
											otherPlayers[player_getting_item].ice_block = 350;
										}

										if (special_item == 4)
										{
											for (int i = 0; i < 10; i++)
											{
												Vector2 debrispos = new Vector2(0, 0);
												debrispos.X = R.Next((int)(otherPlayers[player_getting_item].bodypos.X - get_bodies_rectangle(otherPlayers[player_getting_item].mybody).Width / 2), (int)(otherPlayers[player_getting_item].bodypos.X + get_bodies_rectangle(otherPlayers[player_getting_item].mybody).Width / 2));
												debrispos.Y = R.Next((int)(otherPlayers[player_getting_item].bodypos.Y - get_bodies_rectangle(otherPlayers[player_getting_item].mybody).Height / 2), (int)(otherPlayers[player_getting_item].bodypos.Y + get_bodies_rectangle(otherPlayers[player_getting_item].mybody).Height / 2));
												Add_Debris(30, debrispos);
											}
										}

										if (special_item == 5)
										{
											otherPlayers[player_getting_item].double_damage += 300;
										}
                                        
										if (special_item == 7)
										{
											otherPlayers[player_getting_item].backup += 300;
										}
                                        
										if (special_item == 8)
										{
											otherPlayers[player_getting_item].double_armor += 300;
										}
										if (special_item == 12)
										{
											otherPlayers[player_getting_item].shield += 225;
										}
									}
									break;
								case 5:
									// Type 5, like type 8, does not look the sender up in
									// otherPlayers, so a sender with no entry still spawns the
									// grenade.
									tempPlayer grenade_player = new tempPlayer(this);
									grenade_player.theGamer = sender;
									HalfSingle packGrenade = new HalfSingle();
									packGrenade.PackedValue = packetReader.ReadUInt16();
									grenade_player.bodypos.X = packGrenade.ToSingle();
									packGrenade.PackedValue = packetReader.ReadUInt16();
									grenade_player.bodypos.Y = packGrenade.ToSingle();

									// The grenade position comes only from the packet, and the
									// grenade uses 50 in the slot where shots pass
									// their weapon byte.
									Add_Bullet(5, new Vector2(grenade_player.bodypos.X, grenade_player.bodypos.Y), 0, 0, SpriteEffects.None, 50, sender.Gamertag);
									break;
								case 6:
									if (sender != null)
									{
										tempPlayer spin_player = new tempPlayer(this);
										spin_player.theGamer = sender;
										HalfSingle packSpin = new HalfSingle();
										packSpin.PackedValue = packetReader.ReadUInt16();
										spin_player.bodypos.X = packSpin.ToSingle();
										packSpin.PackedValue = packetReader.ReadUInt16();
										spin_player.bodypos.Y = packSpin.ToSingle();

										// The spin attack spawns bullet type 8 at the sent
										// position, with the same zero angle and weapon value 50
										// as the grenade.
										Add_Bullet(8, new Vector2(spin_player.bodypos.X, spin_player.bodypos.Y), 0, 0, SpriteEffects.None, 50, sender.Gamertag);
									}

									break;
								case 7:
									if (sender != null)
									{
										tempPlayer flag_player = new tempPlayer(this);
										flag_player.theGamer = sender;
										HalfSingle packFlag = new HalfSingle();
										packFlag.PackedValue = packetReader.ReadUInt16();
										flag_player.bodypos.X = packFlag.ToSingle();
										packFlag.PackedValue = packetReader.ReadUInt16();
										flag_player.bodypos.Y = packFlag.ToSingle();

										// The arc byte picks a direction in steps of 0.785 rad, an
										// eighth of a turn, so byte 2 gives 1.57. The value 100 is
										// passed in the weapon slot.
										int flag_arc = packetReader.ReadByte();

										Add_Bullet(4, new Vector2(flag_player.bodypos.X, flag_player.bodypos.Y), flag_arc * 0.785f, 15, SpriteEffects.None, 100, sender.Gamertag);
									}

									break;
								case 8:
									tempPlayer cluster_player = new tempPlayer(this);
									cluster_player.theGamer = sender;
									HalfSingle packCluster = new HalfSingle();
									packCluster.PackedValue = packetReader.ReadUInt16();
									cluster_player.bodypos.X = packCluster.ToSingle();
									packCluster.PackedValue = packetReader.ReadUInt16();
									cluster_player.bodypos.Y = packCluster.ToSingle();

									// This spawns eight type-6 bullets at 0, 0.785 and so on up to
									// 5.495 rad, spread around the point in eighth-turn steps.
									for (int i = 0; i < 8; i++)
									{
										Add_Bullet(6, new Vector2(cluster_player.bodypos.X, cluster_player.bodypos.Y), i * 0.785f, 15, SpriteEffects.None, 50, sender.Gamertag);
									}

									break;
								// Backup (11) and area (12) shots: two half floats, the angle
								// byte, then the damage as a ushort.
								case 11:
								case 12:
									HalfSingle packShot = new HalfSingle();
									packShot.PackedValue = packetReader.ReadUInt16();
									float shot_x = packShot.ToSingle();
									packShot.PackedValue = packetReader.ReadUInt16();
									float shot_y = packShot.ToSingle();
									// The angle uses the same 256-step encoding as type 1. C#
									// evaluates arguments left to right, and the ushort is read
									// inside the call after this angle byte, so it must follow the
									// angle in the packet.
									float shot_rot = packetReader.ReadByte() * 6.2831855f / 256;
									Add_Bullet(msg_type == 11 ? 16 : 4, new Vector2(shot_x, shot_y), shot_rot, 10, SpriteEffects.None, packetReader.ReadUInt16(), sender.Gamertag);
									break;
								case 9:
									// Type 9 carries a single byte, which is stored in flagspot.
									flagspot = packetReader.ReadByte();
									break;
								case 10:
									// Type 10 syncs the zombie level. The level arrives as an
									// unsigned byte, so this message can only set current_level to
									// a value from 0 to 255.
									int level_code = packetReader.ReadByte();

									// The block below runs only when the level changes, but the
									// zombie data after it is read every time.
									if (level_code != current_level)
									{
										current_level = level_code;

										// A local player who is dead when the level changes is
										// brought back at pvp_spawn_spots[0] with full stats. The
										// streak, first blood and specials are reset, and perk 3
										// decides firststrike.
										if (life <= 0)
										{
											killcount = 0;
											firstblood_reward = false;											

											if (perkCheck(3))
											{
												firststrike = true;
											}
											else
											{
												firststrike = false;
											}

											legpos = new Vector2(-2, -8);
											headpos = new Vector2(0, 0);
											gunpos = new Vector2(0, 0);
											reverse = SpriteEffects.None;
											gun_reverse = SpriteEffects.None;
											bodypos = pvp_spawn_spots[0];

											life = lifemax;
											armor = armormax;
											damage = damagemax;
											ammo = ammo_max;
											ammo_reload = false;
											special1_timer = 0.0f;
											special2_timer = 0.0f;
											killed_by = "";
										}

										NewZombieLevel();
									}

									// The packet holds two half floats and a status byte for each
									// entry of the local zombies list, then one byte per
									// zombie_spawns entry. Both lists must match the sender's in
									// length, or every later read shifts.
									for (int i = 0; i < zombies.Count(); i++)
									{
										HalfSingle packBot = new HalfSingle();
										packBot.PackedValue = packetReader.ReadUInt16();
										zombies[i].bodypos.X = packBot.ToSingle();
										packBot.PackedValue = packetReader.ReadUInt16();
										zombies[i].bodypos.Y = packBot.ToSingle();

										// Facing compares the new X with oldpos, which this method
										// updates only on respawn. An X equal to oldpos counts as
										// flipped.
										if (zombies[i].bodypos.X > zombies[i].oldpos.X)
										{
											zombies[i].reverse = SpriteEffects.None;
										}
										else
										{
											zombies[i].reverse = SpriteEffects.FlipHorizontally;
										}

										Alpha8 packActive = new Alpha8();
										packActive.PackedValue = packetReader.ReadByte();
										// Status 1 means alive, and a dead zombie with that status
										// is revived. Any other value kills a living zombie.
										if (packActive.PackedValue == 1)
										{
											// respawn
											if (zombies[i].life <= 0)
											{
												// A respawned zombie gets life current_level * 5 +
												// 10, so waves grow tougher each level.
												zombies[i].life = current_level * 5 + 10;
												zombies[i].oldpos = zombies[i].bodypos;
											}
										}
										else
										{
											if (zombies[i].life > 0)
											{
												// kill it
												zombies[i].life = 0;

												// Only zombies whose last_hit_by is "player" reward
												// the local player; the others just bleed.
												if (zombies[i].last_hit_by == "player")
												{
													if (perkCheck(2))
													{
														// Perk 2 heals 3 per zombie, capped at 100 rather
														// than at lifemax.
														life += 3;

														if (life > 100)
														{
															life = 100;
														}
													}

													// Perk 7 takes 1 off each cooldown whose special is
													// not running, floored at 0.
													if (perkCheck(7))
													{
														if (special1_timer == 0.0f)
														{
															special1_cooldown--;

															if (special1_cooldown < 0.0f)
															{
																special1_cooldown = 0.0f;
															}
														}

														if (special2_timer == 0.0f)
														{
															special2_cooldown--;

															if (special2_cooldown < 0.0f)
															{
																special2_cooldown = 0.0f;
															}
														}
													}

													mykills++;
													
													add_to_xp_que(3);

													// A coin is paid on every 500th zombie kill (500,
													// 1000 and so on) while money is under 99, so 99 is
													// the most this can reach.
													if ((money < 99) && (mykills > 0) && ((mykills % 500) == 0))
													{
														Add_Popup(bodypos, 60, announce[0], announce_color[0]);
														money++;
													}
												}

												Vector2 debrispos = new Vector2(0, 0);

												for (int db = 0; db < 20; db++)
												{
													// R.Next(-20, 21) gives values from -20 to 20, so
													// the 20 blood spots land in a 41-unit square around
													// the zombie.
													debrispos.X = zombies[i].bodypos.X + R.Next(-20, 21);
													debrispos.Y = zombies[i].bodypos.Y + R.Next(-20, 21);
													Add_Blood(2, debrispos);
												}
											}
										}
									}

									for (int i = 0; i < zombie_spawns.Count(); i++)
									{
										Alpha8 packActive = new Alpha8();
										packActive.PackedValue = packetReader.ReadByte();
										if (packActive.PackedValue == 1)
										{
											// A skull spin starts only when its timer is 0, so a
											// spin already running is not restarted.
											if (zombie_spawns[i].skull_spin_timer == 0)
											{
												zombie_spawns[i].skull_spin_timer = 10;
											}
										}
									}

									break;
							}
						}				
					}
				}
			}
			catch (Exception)
			{
				// Any failure while reading, including running off the end of a packet, is treated
				// as the host leaving. The player is reset to (250, 150) and sent to the main menu
				// at level 1.
				host_left = true;
				bodypos = new Vector2(250, 150);
				legpos = new Vector2(-2, -8);
				headpos = new Vector2(0, 0);
				gunpos = new Vector2(0, 0);
				reverse = SpriteEffects.None;
				gun_reverse = SpriteEffects.None;
				prompt_me = false;
				menu_transition = 100;

				back_to_main_menu = true;

				current_level = 1;
				menu = true;
				item_warning = false;
				show_level = 0;
				show_level_background = 0;
				show_level_text = 0;
				game_over = false;

				// attempt to exit session
				if (networkSession != null)
				{
					// After Dispose, the code busy-waits until IsDisposed reports true, and only
					// then clears the field.
					networkSession.Dispose();

					while (!networkSession.IsDisposed)
					{
					}

					networkSession = null;
				}
			}
		}
    }
}
