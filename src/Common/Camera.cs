/*
 * Follows the player by working out a target scroll offset that keeps the player a set fraction
 * across and down the screen. The target is clamped to the stage bounds from updateMaximums, and
 * each Update eases offSet toward it. SetForNewStage places offSet on that target at once instead.
 * Both publish two static rectangles: viewPort, the visible screen clamped to non-negative
 * coordinates, and resetViewPort, a five-by-five-screen area around the view. maximums stays zero
 * until updateMaximums is called.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EvnoVo.Gameplay;

namespace EvnoVo.Common
{
    public class Camera
    {
        private const float HORIZONTAL_SCREEN_MOVE_PERCENT = 0.5f;
        private const float VERTICAL_SCREEN_MOVE_PERCENT = 0.3f;
        private const float CAMERA_INTERPOLATE_PERCENT = 0.2f;
        private const int RESET_SCREENS_WIDE = 5;
        private const int RESET_SCREENS_HIGH = 5;

        /// <summary>
        /// minimums is only ever set to zero, so the lower clamp is the stage's top-left corner.
        /// </summary>
        Vector2 minimums;
        Vector2 maximums;
        Vector3 scale;

        public Vector3 Scale { get { return this.scale; } set { this.scale = value; } }

        /// <summary>
        /// Updates the maximums of the camera and can be called mid stage
        /// </summary>
        public void updateMaximums(Vector2 stageSize)
        {
            // Converts a stage size in tiles to pixels. Example: 100 by 15 tiles of 16 pixels
            // gives 1600 by 240.
            maximums = new Vector2(stageSize.X * Global.TileSizeX, stageSize.Y * Global.TileSizeY);
        }

        /// <summary>
        /// Static, so they are shared by every Camera and cleared by each constructor.
        /// </summary>
        public static Rectangle viewPort { get; set; }
        public static Rectangle resetViewPort { get; set; }
        public Vector2 offSet = Vector2.Zero;

        public Camera()
        {
            this.minimums = Vector2.Zero;

            viewPort = new Rectangle();
            resetViewPort = new Rectangle();
        }

        public Camera(Vector3 scale)
        {
            this.minimums = Vector2.Zero;

            viewPort = new Rectangle();
            resetViewPort = new Rectangle();

            this.scale = scale;
        }

        public void Update(Player player)
        {
            #region Horizontal Movement

            // Target X is player X plus one tile minus half the screen width. Example: screen 400,
            // tile 16, player at 300 gives 116. The upper bound is checked first, so a stage
            // narrower than the screen would clamp there; the next block handles that case.
            float horzScreenMovePixel = -1 * (Global.ScreenWidth * HORIZONTAL_SCREEN_MOVE_PERCENT - player.Position.X - Global.TileSizeX);
            if (horzScreenMovePixel > maximums.X - Global.ScreenWidth)
            {
                horzScreenMovePixel = maximums.X - Global.ScreenWidth;
            }
            else if (horzScreenMovePixel < minimums.X)
            {
                horzScreenMovePixel = minimums.X;
            }

            // A stage narrower than the screen is centered with a negative offset. Example: 10
            // tiles of 16 on a 400-pixel screen gives (400 - 160) / -2 = -120.
            if (player.Level.Width * Global.TileSizeX < Global.ScreenWidth)
            {
                horzScreenMovePixel = (Global.ScreenWidth - player.Level.Width * Global.TileSizeX) / -2;
            }
            #endregion

            #region Vertical Movement
            // Same rule as horizontal, but the player sits 30% down the screen.
            float vertScreenMovePixel = -1 * (Global.ScreenHeight * VERTICAL_SCREEN_MOVE_PERCENT - player.Position.Y - Global.TileSizeY);
            if (vertScreenMovePixel > maximums.Y - Global.ScreenHeight)
            {
                vertScreenMovePixel = maximums.Y - Global.ScreenHeight;
            }
            else if (vertScreenMovePixel < minimums.Y)
            {
                vertScreenMovePixel = minimums.Y;
            }

            if (player.Level.Height * Global.TileSizeY < Global.ScreenHeight)
            {
                vertScreenMovePixel = (Global.ScreenHeight - player.Level.Height * Global.TileSizeY) / -2;
            }
            #endregion

            // Each frame eases 20% toward the target; the distance left is cut to whole pixels, so
            // the camera reaches the target.
            Vector2 target = new Vector2(horzScreenMovePixel, vertScreenMovePixel);
            offSet = Vector2.SmoothStep(offSet, target, CAMERA_INTERPOLATE_PERCENT);
            // Example: if the remaining distance after easing is 89.6 pixels, it is cut to 89 and
            // offSet lands exactly 89 short of the target. Under one pixel it cuts to 0, and
            // offSet equals target.
            offSet = target - new Vector2((int)(target.X - offSet.X), (int)(target.Y - offSet.Y));

            // The negative centering offset never reaches viewPort; it is clamped to 0 here.
            int viewPortX = (int)MathHelper.Clamp(offSet.X, 0, maximums.X);
            int viewPortY = (int)MathHelper.Clamp(offSet.Y, 0, maximums.Y);
            viewPort = new Rectangle(
                viewPortX,
                viewPortY,
                Global.ScreenWidth,
                Global.ScreenHeight);

            // The area spans five screens and starts two screens before the current offset, so the
            // view sits in its middle. Example: screen width 400 and offset X 1000 give X 200 and
            // width 2000, which covers 200 to 2200.
            resetViewPort = new Rectangle(
                Math.Abs((int)offSet.X) - Global.ScreenWidth * 2,
                Math.Abs((int)offSet.Y) - Global.ScreenHeight * 2,
                Global.ScreenWidth * RESET_SCREENS_WIDE,
                Global.ScreenHeight * RESET_SCREENS_HIGH);
        }

        /// <summary>
        /// Resets the camera to the beginning of a stage
        /// </summary>
        public void Reset()
        {
            // Only offSet is cleared. viewPort and resetViewPort keep their old values until the
            // next Update or SetForNewStage.
            offSet = Vector2.Zero;
        }

        /// <summary>
        /// Sets the camera for the beginning of a new stage
        /// </summary>
        public void SetForNewStage(Player player)
        {
            #region Horizontal
            // Places the camera immediately for a new stage, with no easing, on Update's target.
            offSet.X = -1 * (Global.ScreenWidth * HORIZONTAL_SCREEN_MOVE_PERCENT - player.Position.X - Global.TileSizeX);
            // Max is applied before Min, so the upper bound wins when the two conflict, as in
            // Update.
            offSet.X = MathHelper.Max(offSet.X, minimums.X);
            offSet.X = MathHelper.Min(offSet.X, maximums.X - Global.ScreenWidth);
            #endregion
            #region Vert.
            offSet.Y = -1 * (Global.ScreenHeight * VERTICAL_SCREEN_MOVE_PERCENT - player.Position.Y - Global.TileSizeY);
            offSet.Y = MathHelper.Max(offSet.Y, minimums.Y);
            offSet.Y = MathHelper.Min(offSet.Y, maximums.Y - Global.ScreenHeight);
            #endregion

            int viewPortX = (int)MathHelper.Clamp(offSet.X, 0, maximums.X);
            int viewPortY = (int)MathHelper.Clamp(offSet.Y, 0, maximums.Y);
            viewPort = new Rectangle(
                viewPortX,
                viewPortY,
                Global.ScreenWidth,
                Global.ScreenHeight);


            resetViewPort = new Rectangle(
                Math.Abs((int)offSet.X) - Global.ScreenWidth * 2,
                Math.Abs((int)offSet.Y) - Global.ScreenHeight * 2,
                Global.ScreenWidth * RESET_SCREENS_WIDE,
                Global.ScreenHeight * RESET_SCREENS_HIGH);
        }
    }
}
