using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace SuperNFK
{
    /// <summary>
    /// Shared signature for stop and tick notifications, both carrying plain EventArgs.
    /// </summary>
    public delegate void StopEventHandler(object sender, EventArgs e);

    public delegate void TickEventHandler(object sender, EventArgs e);

    /// <summary>
    /// One loaded effect, known by its content name, with the instance that plays it.
    /// </summary>
    public class Sound
    {
        SoundEffect effect;
        float volume;

        public string Id;
        public SoundEffectInstance Instance;

        public Sound(ContentManager content, string id, float volume)
        {
            Id = id;
            effect = content.Load<SoundEffect>(id);
            this.volume = volume;
            CreateInstance();
        }

        /// <summary>
        /// Replaces Instance with a fresh one. An instance takes volumes from 0 to 1 only, so a
        /// louder volume plays at full.
        /// </summary>
        public void CreateInstance()
        {
            Instance = effect.CreateInstance();
            Instance.Volume = MathHelper.Clamp(volume, 0f, 1f);
        }
    }
}
