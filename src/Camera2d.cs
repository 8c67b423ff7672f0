/*
 * A 2D camera that keeps zoom, rotation and position and builds the view matrix for drawing.
 * get_transformation clamps a requested centre so a viewport-sized rectangle stays within the
 * bounds it is given. It stores that rectangle's top-left corner in _center and turns it into a
 * matrix.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace blockops
{
    class Camera2d
    {
        protected float _zoom;
        public Matrix _transform;
        public Vector2 _pos;
        public Vector2 _center;
        protected float _rotation;

        public Camera2d()
        {
            _zoom = 1.0f;
            _rotation = 0.0f;
            _pos = Vector2.Zero;
        }

        public float Zoom
        {
            get { return _zoom; }
            // Anything below 0.1, zero included, is stored as 0.1.
            set { _zoom = value; if (_zoom < 0.1f) _zoom = 0.1f; } // Negative zoom will flip image
        }

        

        public float Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        // Auxiliary function to move the camera
        public void Move(Vector2 amount)
        {
            _pos += amount;
        }

        public Vector2 Pos
        {
            get { return _pos; }
            set { _pos = value; }
        }

        /// <summary>
        /// left is the minimum and right the maximum corner of the allowed area; _pos and Rotation
        /// are not read here. Example: viewport 800x600, position (100,300) and bounds
        /// (0,0)-(2000,1000) give X = 400 and _center (0,0).
        /// </summary>
        public Matrix get_transformation(GraphicsDevice graphicsDevice, float ViewportWidth, float ViewportHeight, Vector2 position, Vector2 left, Vector2 right)
        {



            // When the area is narrower than the viewport, the right clamp runs last and wins for
            // X; for Y the top clamp runs last and wins.
            if (position.X - (ViewportWidth / 2) < left.X)
            {
                position.X = left.X + (ViewportWidth / 2);
            }

            if (position.X + (ViewportWidth / 2) > right.X)
            {
                position.X = right.X - (ViewportWidth / 2);
            }

            if (position.Y + (ViewportHeight / 2) > right.Y)
            {
                position.Y = right.Y - (ViewportHeight / 2);
            }
            if (position.Y - (ViewportHeight / 2) < left.Y)
            {
                position.Y = left.Y + (ViewportHeight / 2);
            }

            _center = new Vector2(position.X - (ViewportWidth / 2), position.Y - (ViewportHeight / 2));


            // Scale comes before translation, so a world point p maps to (p - _center) * Zoom.
            _transform = Matrix.CreateScale(new Vector3(Zoom, Zoom, 1)) *
                              Matrix.CreateTranslation(new Vector3(-_center.X * Zoom, -_center.Y * Zoom, 0));

            return _transform;
        }

    }
}
