/*
 * LoadContent first sets the shared Global camera scale and offsets. It then builds the pools, the
 * player and the level from Level1.txt, and fits the camera to the level's size in tiles. Update
 * advances the pools, player and camera only while the screen is active. Draw scrolls by the
 * camera offset, then applies the game-area transform, and clips to the game area with a scissor
 * rectangle.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EvnoVo.Common;
using EvnoVo.Gameplay;
using EvnoVo.LevelProcessing;
using EvnoVo.ScreenManagerGroup;

namespace EvnoVo.Screens
{
    /// <summary>
    /// The game: the level built from the pools, the player in it and the camera on the player.
    /// With Global.fullScreen the game area is stretched over the device, otherwise it is drawn
    /// 1:1 and centred. The pause input opens the pause menu.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        /// <summary>
        /// ScissorTestEnable is what makes the rectangle set in Draw take effect; without it,
        /// sprites could spill into the borders left by 1:1 centring.
        /// </summary>
        readonly RasterizerState clipToGameArea = new RasterizerState { CullMode = CullMode.None, ScissorTestEnable = true };

        PoolManager poolManager;
        Player player;
        Camera camera;

        public GameplayScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            if (Global.fullScreen)
            {
                // A 320-wide area on a 1280-wide device gives an X scale of 4. The axes are scaled
                // separately, so the aspect ratio can change.
                Global.CameraScale = new Vector3((float)Global.DeviceWidth / Global.ScreenWidth, (float)Global.DeviceHeight / Global.ScreenHeight, 1);
                Global.OffsetX = 0;
                Global.OffsetY = 0;
            }
            else
            {
                ResetGraphicsTo1To1();
            }

            poolManager = new PoolManager(ScreenManager.SpriteSheet);
            player = new Player(ScreenManager.SpriteSheet);
            Level level = new Level(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ScreenManager.Game.Content.RootDirectory, "Levels", "Level1.txt"), poolManager, player);

            // The camera takes the scale chosen above, so that step must come first.
            camera = new Camera(Global.CameraScale);
            camera.updateMaximums(new Vector2(level.Width, level.Height));
            camera.SetForNewStage(player);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // IsActive is false once a screen above has focus, so opening the pause menu freezes
            // the pools, the player and the camera.
            if (IsActive)
            {
                poolManager.Update(gameTime);
                player.Update(gameTime);
                camera.Update(player);
            }
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsPauseGame)
            {
                ScreenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // The game area in device pixels: 320 by 180 at scale 4 gives 1280 by 720, starting at
            // the centring offset.
            ScreenManager.GraphicsDevice.ScissorRectangle = new Rectangle(Global.OffsetX, Global.OffsetY,
                (int)(Global.ScreenWidth * Global.CameraScale.X), (int)(Global.ScreenHeight * Global.CameraScale.Y));

            // The camera translation is applied first, so scrolling happens in game-area pixels
            // before the offset and scale.
            Matrix transformation = Matrix.CreateTranslation(-camera.offSet.X, -camera.offSet.Y, 0) * GameAreaTransform();
            // BackToFront sorts by each sprite's layer, so pool entities and the player overlap by
            // layer rather than by draw-call order.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, clipToGameArea, null, transformation);

            poolManager.Draw(spriteBatch);
            player.Draw(spriteBatch);

            spriteBatch.End();
        }
    }
}
