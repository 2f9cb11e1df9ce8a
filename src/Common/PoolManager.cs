/*
 * Owns two pools, one of entities and one of events, each filled at construction to its configured
 * size with inactive objects sharing one texture. getAvailableEntity and getAvailableEvent take a
 * free object and activate it in a level facing right. Update and Draw then walk only the active
 * objects, entities before events. SoftReset deactivates everything in both pools.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using EvnoVo.Common;
using EvnoVo.Collision;
using EvnoVo.Gameplay;
using Microsoft.Xna.Framework.Graphics;
using EvnoVo.LevelProcessing;

namespace EvnoVo.Common
{
    public class PoolManager: Resettable
    {
        Pool<Entity> entityPool;
        Pool<Event> eventPool;

        public PoolManager(Texture2D texture)
        {
            this.entityPool = new Pool<Entity>(Global.EntityPoolSize);
            // Capacity equals Global.EntityPoolSize here, because List<T>(int) reserves exactly
            // that amount, so the loop creates that many entities.
            for (int i = 0; i < entityPool.Capacity; i++)
            {
                entityPool.Add(new Entity(texture));
            }

            this.eventPool = new Pool<Event>(Global.EventPoolSize);
            for (int i = 0; i < eventPool.Capacity; i++)
            {
                eventPool.Add(new Event(texture));
            }
        }

        public void SoftReset()
        {
            this.entityPool.SoftReset();
            this.eventPool.SoftReset();

            // Active is forced false after each object's own SoftReset, whatever that SoftReset
            // does.
            for (int i = 0; i < entityPool.List.Count; i++)
            {
                ((Entity)entityPool.List[i]).Active = false;
            }

            for (int i = 0; i < eventPool.List.Count; i++)
            {
                ((Event)eventPool.List[i]).Active = false;
            }
        }

        /// <summary>
        /// The manager itself always reports as active.
        /// </summary>
        public bool isActive() 
        { 
            return true; 
        }

        public Entity getAvailableEntity(Vector2 location, string type, Level level)
        {
            Entity resultEntity = (Entity)entityPool.getAvailableObject();
            resultEntity.Position = location;
            resultEntity.Activate(location, type, level, Facing.right);

            return resultEntity;
        }

        System.Collections.Generic.IEnumerable<Entity> activeEntitiesAndEvents()
        {
            // Lazy: the active filter is applied as the loop runs. An object later in the list
            // that becomes active during this pass is also visited, and each event is cast to
            // Entity.
            return this.entityPool.List.Concat(this.eventPool.List).Where(item => item.isActive()).Cast<Entity>();
        }

        public void Update(GameTime gameTime)
        {
            foreach (Entity entity in activeEntitiesAndEvents())
            {
                entity.Update(gameTime);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Entity entity in activeEntitiesAndEvents())
            {
                entity.Draw(spriteBatch);
            }
        }

        public Event getAvailableEvent(Vector2 location, string type, Level level)
        {
            Event resultEvent = (Event)eventPool.getAvailableObject();
            resultEvent.Position = location;
            resultEvent.Activate(location, type, level, Facing.right);

            return resultEvent;
        }
    }
}
