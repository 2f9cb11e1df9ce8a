/*
 * Plays named sounds from one folder. Play loads each file once into the sounds cache, then makes
 * a new instance with its own volume, pitch and pan on every call and records it under its name.
 * PlaySoundIfNotPlaying first drops stopped instances from that record, so a name counts as
 * playing only while one of its instances still runs. StopAllSounds stops and forgets every
 * recorded instance but keeps the loaded sounds.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Audio;

namespace EvnoVo.Audio
{
    /// <summary>
    /// Plays the WAV files of one folder by name, loading each on first use, and keeps what it
    /// plays so that it can be stopped.
    /// </summary>
    public class AudioManager
    {
        string folder;
        /// <summary>
        /// Keyed by the name without its extension; entries are never removed.
        /// </summary>
        Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();
        /// <summary>
        /// A list rather than a dictionary, because repeated PlaySound calls can give one name
        /// several live instances.
        /// </summary>
        List<KeyValuePair<string, SoundEffectInstance>> instances = new List<KeyValuePair<string, SoundEffectInstance>>();

        public AudioManager(string folder)
        {
            this.folder = folder;
        }

        public void PlaySound(string name)
        {
            Play(name, 1f, 0f, 0f);
        }

        public void PlaySoundIfNotPlaying(string name, float volume, float pitch, float pan)
        {
            // Pruning comes first; otherwise an instance that has finished would keep its name
            // marked as playing.
            instances.RemoveAll(pair => pair.Value.State == SoundState.Stopped);
            if (!instances.Exists(pair => pair.Key == name))
            {
                Play(name, volume, pitch, pan);
            }
        }

        public void StopAllSounds()
        {
            foreach (KeyValuePair<string, SoundEffectInstance> pair in instances)
            {
                pair.Value.Stop();
            }
            instances.Clear();
        }

        void Play(string name, float volume, float pitch, float pan)
        {
            SoundEffect sound;
            if (!sounds.TryGetValue(name, out sound))
            {
                // A name "hit" reads folder/hit.wav. If loading throws, nothing is cached and the
                // next call tries again.
                sound = SoundEffect.FromFile(Path.Combine(folder, name + ".wav"));
                sounds.Add(name, sound);
            }

            SoundEffectInstance instance = sound.CreateInstance();
            instance.Volume = volume;
            instance.Pitch = pitch;
            instance.Pan = pan;
            instance.Play();
            instances.Add(new KeyValuePair<string, SoundEffectInstance>(name, instance));
        }
    }
}
