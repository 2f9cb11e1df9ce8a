/*
 * A pooled, animated game object with a hitbox, a collision type and named timers, set up from a
 * type string. A pool builds it inactive from a texture alone, and Activate later gives it a
 * position, type, level and facing. Each Update first steps any movement path, then the base
 * animation, then flips the sprite to match the facing. SoftReset returns it to an inactive,
 * invisible, passable state with every timer reset. HitboxWorld maps the local hitbox into world
 * pixels, and RectangleExtensions measures how far two such rectangles overlap.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EvnoVo.Common;
using EvnoVo.GraphicsProcessing;
using EvnoVo.Gameplay;
using EvnoVo.LevelProcessing;
using EvnoVo.ScreenManagerGroup;

namespace EvnoVo.Collision
{
    public class Entity : AnimatedSprite, Resettable
    {
        /// <summary>
        /// Type strings. They are compared with the type an entity is activated with and passed to
        /// spawn calls, and Activate also passes the type to the animation lookup.
        /// </summary>
        protected const string NORMAL = "Normal";
        protected const string BEETLE = "Beetle";
        protected const string GRASSHOPPER = "Grasshopper";
        protected const string BUTTERFLY = "Butterfly";

        protected const string LADYBUG = "426";
        protected const string LADYBUG_SQUASHED = "429";
        protected const string LADYBUG_RAMP_SPLAT = "430";

        protected const string ROLY_POLY = "341";
        protected const string ROLY_POLY_ROLLED_UP = "344";
        protected const string ROLY_POLY_STOPPED = "345";

        protected const string WATER_WALKER = "1956"; 
        protected const string WATER_WALKER_DEAD = "1962";
        protected const string WATER_WALKER_BOUNCEABLE = "2041";
        protected const string WATER_WALKER_BOUNCEABLE_DEAD = "2047";

        protected const string LADYBUG_WAITER = "2126";
        protected const string LADYBUG_WAITER_SQUASHED = "2129";

        protected const string FLY = "2551";

        protected const string BLANK = "85";

        protected const string SHRINKING_CIRCLE = "1201";

        protected const string LEAF = "2636";

        protected const string RUNNING_BEETLE_WHITE = "RunningBeetleLowWhite";
        protected const string GRASSHOPPER_WHITE = "GrasshopperWhite";

        protected const string STAR = "2806";

        protected const string BREAKABLE_BRICK_CRYSTAL = "4";
        protected const string BREAKABLE_BRICK_MULTICRYSTAL = "5";
        protected const string BREAKABLE_BRICK_BEETLE_HELMET = "6";
        protected const string BREAKABLE_BRICK_GRASSHOPPER_HELMET = "7";
        protected const string BREAKABLE_BRICK_BUTTERFLY_HELMET = "8";
        protected const string UNBREAKABLE_BRICK = "9";
        protected const string VINES_UP = "10";
        protected const string VINES_DOWN = "11";
        protected const string BREAKABLE_BRICK = "87";
        protected const string HOLLOW_BRICK = "94";
        protected const string HOLLOW_BRICK_REVERSER = "95";
        protected const string INVISIBLE_BLOCK = "179";
        protected const string TURNING_BLOCK = "434";

        protected const string DEATH_MANTIS = "DeathMantis";

        protected const string BRICK1 = "Brick1";
        protected const string BRICK2 = "Brick2";
        protected const string BRICK3 = "Brick3";
        protected const string BRICK4 = "Brick4";
        protected const string CRYSTAL = "256";

        protected const string BEETLE_HELMET = "171";
        protected const string GRASSHOPPER_HELMET = "172";
        protected const string BUTTERFLY_HELMET = "173";
        protected const string BEETLE_HELMET_LOST = "174";
        protected const string GRASSHOPPER_HELMET_LOST = "175";
        protected const string BUTTERFLY_HELMET_LOST = "176";

        protected const string BATTERY = "2381";
        protected const string WATER_SPLASH = "1286";
        protected const string TRANSITION_STAR = "TransitionStar";

        protected const string CLASH = "1871";

        protected const string BLOCK_QUESTION = "1";
        protected const string BLOCK_EMPTY = "4";
        protected const string COIN_POPOUT = "5";
        protected const string GRASS = "130";
        protected const string GOOMBA = "515";
        protected const string GOOMBA_SQUASHED = "514";

        protected const string SCORE_100 = "1106";
        protected const string SCORE_50 = "1107";
        protected const string SCORE_1000 = "1108";

        /// <summary>
        /// Key of the timer that both constructors register, with a 96-millisecond limit. Adding
        /// another timer under this name throws, because addTimer uses Dictionary.Add.
        /// </summary>
        protected const string FORCED_JUMP_TIMER_NAME = "ForceJumpTimer";

        /// <summary>
        /// Only Width and Height of this rectangle are read by HitboxWorld. The placement comes
        /// from hitboxOffset and the position.
        /// </summary>
        protected Rectangle hitbox;
        protected Vector2 hitboxOffset;

        private CollisionType collisionType;
        protected float previousBottom;

        protected bool movable;
        /// <summary>
        /// active decides whether a pool may hand this object out and whether PoolManager updates
        /// and draws it. visible only gates Draw, so an invisible active entity still updates.
        /// </summary>
        protected bool active;
        private bool visible;

        private Level level;

        protected string type;

        protected CollisionHandler localCollisionHandler;

        private Dictionary<string, TimerCustom> timers;
        protected Facing facing;

        protected bool forceJump;
        /// <summary>
        /// Path waypoints are offsets from prePathPosition. lerpingPosition holds the unrounded
        /// eased position, and position gets its rounded copy each frame.
        /// </summary>
        protected MovePath path;
        protected Vector2 prePathPosition;
        protected Vector2 lerpingPosition;
        /// <summary>
        /// When set, the entity turns passable as soon as its path has moved past the first
        /// waypoint.
        /// </summary>
        private bool destroyInBounce;

        public Facing Facing { get { return facing; } set { facing = value; } }
        public bool ForceJump { get { return forceJump; } set { forceJump = value; } }
        public bool DestroyInBounce { get { return destroyInBounce; } set { destroyInBounce = value; } }

        /// <summary>
        /// Builds a fully configured entity. The timer dictionary is created here with the
        /// forced-jump timer already in it.
        /// </summary>
        public Entity(
            Vector2 position,
            Color color,
            Texture2D texture,
            float rotation,
            Vector2 origin,
            Vector2 scale,
            SpriteEffects spriteEffects,
            float layer,
            Animation currentAnimation,
            Rectangle hitbox,
            Vector2 hitboxOffset,
            CollisionType collisionType,
            bool movable,
            bool active,
            bool visible,
            CollisionHandler localCollisionHandler)
            : base(
            position,
            color,
            texture,
            rotation,
            origin,
            scale,
            spriteEffects,
            layer,
            currentAnimation)
        {
            this.hitbox = hitbox;
            this.hitboxOffset = hitboxOffset;
            this.collisionType = collisionType;
            this.movable = movable;
            this.active = active;
            this.previousBottom = 0;
            this.visible = visible;

            this.timers = new Dictionary<string, TimerCustom>();
            this.Timers.Add(FORCED_JUMP_TIMER_NAME, new TimerCustom(96));

            this.localCollisionHandler = localCollisionHandler;
        }

        /// <summary>
        /// Builds an inactive entity for a pool, with animation "0" at the origin. Activate is
        /// expected before it is used.
        /// </summary>
        public Entity(Texture2D texture)
            : base(
            Vector2.Zero,
            texture,
            Animation.getAnimation("0"))
        {
            // SoftReset runs while timers is still null, and resetAllTimers returns early on null
            // for that reason. The dictionary is created on the next line.
            SoftReset();
            this.timers = new Dictionary<string, TimerCustom>();
            this.Timers.Add(FORCED_JUMP_TIMER_NAME, new TimerCustom(96));
        }

        /// <summary>
        /// Sets up a pooled entity for a new use. It starts as an active, visible, immovable,
        /// impassable one-tile hitbox at zero offset, then passable tiles and the hollow brick
        /// override those defaults. Path, forceJump and destroyInBounce are cleared so a recycled
        /// entity does not keep its previous bounce. Global.PassableTiles must already be assigned.
        /// </summary>
        public virtual void Activate(Vector2 position, string type, Level level, Facing facing)
        {
            active = true;
            visible = true;

            movable = false;
            collisionType = CollisionType.Impassable;

            hitbox = new Rectangle(
                0, 
                0, 
                Global.TileSizeX, 
                Global.TileSizeY);
            hitboxOffset = Vector2.Zero;

            this.type = type;
            this.position = position;
            // A recycled entity keeps its Animation object and only switches it to the new type. A
            // fresh lookup happens only when there is none yet.
            if (this.CurrentAnimation == null)
            {
                this.CurrentAnimation = Animation.getAnimation(type);
            }
            else
            {
                this.CurrentAnimation.setAnimation(type);
            }
            this.level = level;
            this.facing = facing;
            this.layer = Global.tileLayer;
            this.forceJump = false;

            this.path = null;
            prePathPosition = Vector2.Zero;
            lerpingPosition = Vector2.Zero;
            this.destroyInBounce = false;

            // Passable tile types lose collision and move to the passable layer. The hollow brick
            // case below can still change the layer afterwards.
            if (Global.PassableTiles.Contains(type))
            {
                collisionType = CollisionType.Passable;
                layer = Global.passableTileLayer;
            }

            switch (type)
            {
                case Entity.HOLLOW_BRICK:
                    layer = Global.hollowTileLayer;
                    // A hollow brick also spawns a BLANK event at the same spot in the given level
                    // and marks that event's InsideTunnel as 1.
                    Event hollowEvent = level.spawnEvent(position, Entity.BLANK);
                    hollowEvent.InsideTunnel = 1;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Runs on every pool hand-out and on pool reset. It leaves type, level, facing and path
        /// untouched; Activate sets those.
        /// </summary>
        public override void SoftReset()
        {
            base.SoftReset();

            hitbox = new Rectangle();
            hitboxOffset = Vector2.Zero;

            collisionType = CollisionType.Passable;
            movable = false;
            active = false;
            previousBottom = 0;
            visible = false;

            this.resetAllTimers();
        }

        /// <summary>
        /// Gives an entity a one-shot bump: up 4 pixels, then back, at lerp amount 0.33. It is
        /// scaled to 1.1 on the way up and to 1 on the way back. Example at Y 100: lerping goes
        /// 98.68, 97.80, and so on toward 96. Position shows the rounded 99, 98, and so on until it
        /// equals 96, then the path turns to 96 to 100.
        /// </summary>
        public static void SetToBounce(Entity entity)
        {
            entity.Path = new MovePath(0.33f, false);
            List<Vector2> waypoints = new List<Vector2>();
            waypoints.Add(new Vector2(0, -4));
            waypoints.Add(new Vector2(0, 0));
            entity.Path.Waypoints = waypoints;

            // Both anchors start at the current position, so the waypoints act as offsets from
            // where the bump began and the easing starts from there.
            entity.PrePathPosition = entity.Position;
            entity.LerpingPosition = entity.Position;

            List<Vector2> waypointScales = new List<Vector2>();
            waypointScales.Add(new Vector2(1.1f, 1.1f));
            waypointScales.Add(new Vector2(1, 1));
            entity.Path.WaypointScales = waypointScales;
        }

        /// <summary>
        /// Pool.getAvailableObject uses this to find free objects.
        /// </summary>
        public override bool isActive()
        {
            return active;
        }

        public Level Level
        {
            get { return this.level; }
            set { this.level = value; }
        }

        /// <summary>
        /// Collision hooks with empty bodies. The argument is the other entity involved.
        /// </summary>
        public virtual void hitLeft(Entity entity)
        { 
        }

        public virtual void hitRight(Entity entity)
        { 
        }

        public virtual void hitTop(Entity entity)
        { 
        }

        public virtual void hitBottom(Entity entity)
        { 
        }

        public override void Draw(SpriteBatch drawer)
        {
            if (visible)
            {
                base.Draw(drawer);
            }
        }

        public Dictionary<string, TimerCustom> Timers
        {
            get { return timers; }
            set { timers = value; }
        }

        /// <summary>
        /// Throws if the name is already registered.
        /// </summary>
        public void addTimer(string name, TimerCustom timer)
        {
            this.timers.Add(name, timer);
        }

        /// <summary>
        /// An unknown name is ignored: TryGetValue leaves t null and the null-conditional call is
        /// skipped.
        /// </summary>
        public void updateTimer(string name, int milliseconds)
        {
            TimerCustom t;
            this.timers.TryGetValue(name, out t);
            t?.Update(milliseconds);
        }

        public void resetTimer(string name)
        {
            TimerCustom t;
            this.timers.TryGetValue(name, out t);
            t?.Reset();
        }

        /// <summary>
        /// The null check covers the SoftReset call in the texture constructor, which runs before
        /// the dictionary exists.
        /// </summary>
        public void resetAllTimers()
        {
            if (this.timers == null)
            {
                return;
            }

            foreach (KeyValuePair<string, TimerCustom> nameTimerPair in this.timers)
            {
                nameTimerPair.Value.Reset();
            }
        }

        /// <summary>
        /// Returns 0 for an unknown name, the same as a timer that has not run.
        /// </summary>
        public int millisecondsComplete(string name)
        {
            TimerCustom t;
            this.timers.TryGetValue(name, out t);
            if (t != null)
            {
                return t.CurrentMilliseconds;
            }

            return 0;
        }

        /// <summary>
        /// False for an unknown name.
        /// </summary>
        public bool isTimerDone(string name)
        {
            TimerCustom t;
            this.timers.TryGetValue(name, out t);
            return t != null && t.Done;
        }

        public CollisionType CollisionType { get { return this.collisionType; } set { this.collisionType = value; } }
        public float PreviousBottom { get { return this.previousBottom; } set { this.previousBottom = value; } }
        public bool Movable { get { return this.movable; } set { this.movable = value; } }
        public bool Active { get { return this.active; } set { this.active = value; } }
        public bool Visible { get { return this.visible; } set { this.visible = value; } }
        public string Type { get { return this.type; } set { this.type = value; } }

        /// <summary>
        /// With no flip, X is the rounded position plus the offset. When flipped horizontally, the
        /// offset is mirrored inside the source rectangle width. Example: position X 100, source
        /// width 24, hitbox width 16, offset X 2 gives 102 unflipped and 100 + 24 - 2 - 16 = 106
        /// flipped, so the box sits 2 pixels from the right edge.
        /// </summary>
        public Rectangle HitboxWorld()
        {
            if (spriteEffects == SpriteEffects.None)
            {
                return new Rectangle(
                    (int)Math.Round(this.Position.X) + (int)this.hitboxOffset.X,
                    (int)Math.Round(this.Position.Y) + (int)this.hitboxOffset.Y,
                    this.hitbox.Width,
                    this.hitbox.Height);
            }
            else if (spriteEffects == SpriteEffects.FlipHorizontally)
            {
                return new Rectangle(
                    (int)Math.Round(position.X) + sourceRectangle.Width - (int)hitboxOffset.X - hitbox.Width,
                    (int)Math.Round(position.Y) + (int)hitboxOffset.Y,
                    hitbox.Width,
                    hitbox.Height);
            }
            // Reached for any other SpriteEffects value, such as FlipVertically.
            throw new Exception("Something went horribly wrong in Entity.hitboxWorld :(");
        }

        /// <summary>
        /// Update runs the path first, then the base animation, then the facing flip. The flip is
        /// set after base.Update, so a facing change shows from the next draw.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (path != null)
            {
                updatePath(gameTime);

                // path is checked again because updatePath can clear it on this same frame. Index
                // above 0 means the first waypoint has been reached.
                if (this.destroyInBounce && path != null && path.Index > 0)
                {
                    this.CollisionType = CollisionType.Passable;
                }
            }
            base.Update(gameTime);
            // Only right and left change the flip; any other facing keeps the current
            // spriteEffects.
            switch (facing)
            {
                case Facing.right:
                    this.spriteEffects = SpriteEffects.None;
                    break;

                case Facing.left:
                    this.spriteEffects = SpriteEffects.FlipHorizontally;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Each call does one step. It restarts or ends a finished path, advances the index when
        /// the rounded position sits exactly on the current waypoint, or else eases toward that
        /// waypoint. A non-looped path is cleared on the frame after its last waypoint is reached.
        /// </summary>
        private void updatePath(GameTime gameTime)
        {
            if (path.Index >= path.Waypoints.Count)
            {
                if (path.Looped)
                {
                    path.Index = 0;
                }
                else
                {
                    path = null;
                }
            }
            else
            {
                // Exact equality works because position is rounded each step. It can only match
                // when prePathPosition plus the waypoint has whole-number coordinates.
                if (position == prePathPosition + path.Waypoints[path.Index])
                {
                    path.Index++;
                }
                else
                {
                    // Moves lerpingPosition by path.Speed of the remaining distance each frame.
                    // The unrounded value is kept so that small steps still add up.
                    lerpingPosition = Vector2.Lerp(lerpingPosition, prePathPosition + path.Waypoints[path.Index], path.Speed);
                    position = new Vector2((float)Math.Round(lerpingPosition.X), (float)Math.Round(lerpingPosition.Y));
                }

                // While a waypoint scale applies, the origin moves to (12, 24) and the scale
                // follows the current waypoint. The origin returns to zero once the index passes
                // the end or no scales are given.
                if (path.WaypointScales != null && path.Index < path.Waypoints.Count)
                {
                    origin = new Vector2(12, 24);
                    this.scale = path.WaypointScales[path.Index];
                }
                else
                {
                    origin = Vector2.Zero;
                }
            }
        }

        public MovePath Path { get { return this.path; } set { this.path = value; } }
        public Vector2 LerpingPosition { get { return this.lerpingPosition; } set { this.lerpingPosition = value; } }
        public Vector2 PrePathPosition { get { return this.prePathPosition; } set { this.prePathPosition = value; } }

        /// <summary>
        /// Plays the break sound and spawns four fragment events, BRICK1 to BRICK4, at the corners
        /// of a 12-pixel grid from the given upper-left point. Example: (48, 96) gives (48, 96),
        /// (60, 96), (48, 108) and (60, 108). The Level property must be set.
        /// </summary>
        protected void spawnBricks(Vector2 upperLeftSpawnPosition)
        {
            ScreenManager.audioManager.PlaySound("brickbreak");
            Vector2 upperRightSpawnPosition = new Vector2(
                upperLeftSpawnPosition.X + 12,
                upperLeftSpawnPosition.Y);
            Vector2 lowerLeftSpawnPosition = new Vector2(
                upperLeftSpawnPosition.X,
                upperLeftSpawnPosition.Y + 12);
            Vector2 lowerRightSpawnPosition = new Vector2(
                upperLeftSpawnPosition.X + 12,
                upperLeftSpawnPosition.Y + 12);

            Level.spawnEvent(upperLeftSpawnPosition, BRICK1);
            Level.spawnEvent(upperRightSpawnPosition, BRICK2);
            Level.spawnEvent(lowerLeftSpawnPosition, BRICK3);
            Level.spawnEvent(lowerRightSpawnPosition, BRICK4);
        }

        /// <summary>
        /// Retypes and reanimates the given entity and spawns a jumping event of type spawn at
        /// newPosition. Collision type, layer and hitbox stay as they were.
        /// </summary>
        protected void changeEntityAndSpawn(Entity entity, string newType, Vector2 newPosition, string spawn)
        {
            entity.Type = newType;
            entity.SwitchAnimation(newType);
            Level.spawnJumpingEvent(newPosition, spawn);
        }
    }

    public static class RectangleExtensions
    { 
        /// <summary>
        /// Returns signed overlap depths along each axis, with the sign pointing the way A must
        /// move to leave B. Rectangles that only touch edges count as not intersecting.
        /// </summary>
        public static Vector2 GetIntersectionDepth(this Rectangle rectA, Rectangle rectB)
        { 
            // Calculate half sizes.
            float halfWidthA = rectA.Width / 2.0f;
            float halfHeightA = rectA.Height / 2.0f;
            float halfWidthB = rectB.Width / 2.0f;
            float halfHeightB = rectB.Height / 2.0f;

            // Calculate centers. 
            Vector2 centerA = new Vector2(rectA.Left + halfWidthA, rectA.Top + halfHeightA); 
            Vector2 centerB = new Vector2(rectB.Left + halfWidthB, rectB.Top + halfHeightB);

            // Calculate current and minimum-non-intersecting distances between centers.
            float distanceX = centerA.X - centerB.X;
            float distanceY = centerA.Y - centerB.Y;
            float minDistanceX = halfWidthA + halfWidthB;
            float minDistanceY = halfHeightA + halfHeightB;

            // If we are not intersecting at all, return (0, 0).
            if (Math.Abs(distanceX) >= minDistanceX || Math.Abs(distanceY) >= minDistanceY)
                return Vector2.Zero;

            // Calculate and return intersection depths.
            float depthX = distanceX > 0 ? minDistanceX - distanceX : -minDistanceX - distanceX;
            // Example: A is (0, 0, 16, 16) and B is (10, 0, 16, 16). distanceX is 8 - 18 = -10, so
            // depthX = -16 + 10 = -6, which means A moves 6 pixels left. distanceY is 0, not above
            // 0, so depthY is -16.
            float depthY = distanceY > 0 ? minDistanceY - distanceY : -minDistanceY - distanceY; return new Vector2(depthX, depthY);
        }

        /// <summary>
        /// Example: (10, 20, 16, 8) gives (18, 28).
        /// </summary>
        public static Vector2 GetBottomCenter(this Rectangle rect)
        {
            return new Vector2(rect.X + rect.Width / 2f, rect.Bottom);
        }
    }
}
