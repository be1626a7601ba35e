/*
 * Loads a fixed set of named sound effects once and plays them by name. The constructor loads
 * every asset through the content manager, each with its volume, and Play looks an entry up by Id
 * and starts that entry's instance. Each Sound holds one instance at a time, which Play either
 * replaces first or reuses.
 */
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;
using System.Linq;

namespace SuperNFK
{
    public class SoundManager
    {
        /// <summary>
        /// Searched front to back by Id, so if two entries shared an Id, the first one added would
        /// win.
        /// </summary>
        private List<Sound> sounds;

        public SoundManager(ContentManager content)
        {
            // Every asset loads here, so a missing content name throws before the manager exists.
            sounds = new List<Sound>();

            //Start
            sounds.Add(new Sound(content, "bfg_fire", 1.0f));
            sounds.Add(new Sound(content, "DAMAGE2", 1.0f));
            sounds.Add(new Sound(content, "DAMAGE3", 1.0f));
            sounds.Add(new Sound(content, "Error", 1.0f));
            sounds.Add(new Sound(content, "fight", 1.0f));
            sounds.Add(new Sound(content, "flagcap", 1.0f));
            sounds.Add(new Sound(content, "gauntl_a", 1.0f));
            sounds.Add(new Sound(content, "gauntl_r1", 1.0f));
            sounds.Add(new Sound(content, "gauntl_r2", 1.0f));
            sounds.Add(new Sound(content, "gib1", 1.0f));
            sounds.Add(new Sound(content, "gib2", 1.0f));
            sounds.Add(new Sound(content, "humiliation", 1.0f));
            sounds.Add(new Sound(content, "three", 1.0f));
            sounds.Add(new Sound(content, "two", 1.0f));
            sounds.Add(new Sound(content, "one", 1.0f));
            // Ids with a backslash name assets in content subfolders, and callers must pass the
            // same string, such as "sarge\\death1".
            sounds.Add(new Sound(content, "sarge\\death1", 1.0f));
            sounds.Add(new Sound(content, "sarge\\death2", 1.0f));
            sounds.Add(new Sound(content, "sarge\\death3", 1.0f));
            sounds.Add(new Sound(content, "sarge\\pain100_1", 1.0f));
            sounds.Add(new Sound(content, "sarge\\pain75_1", 1.0f));
            sounds.Add(new Sound(content, "sarge\\pain50_1", 1.0f));
            sounds.Add(new Sound(content, "sarge\\pain25_1", 1.0f));
            sounds.Add(new Sound(content, "xaero\\death1", 1.0f));
            sounds.Add(new Sound(content, "xaero\\death2", 1.0f));
            sounds.Add(new Sound(content, "xaero\\death3", 1.0f));
            sounds.Add(new Sound(content, "xaero\\pain100_1", 1.0f));
            sounds.Add(new Sound(content, "xaero\\pain75_1", 1.0f));
            sounds.Add(new Sound(content, "xaero\\pain50_1", 1.0f));
            sounds.Add(new Sound(content, "xaero\\pain25_1", 1.0f));

            sounds.Add(new Sound(content, "noammo", 1.0f));
            sounds.Add(new Sound(content, "hit", 1.0f));
            sounds.Add(new Sound(content, "health100", 1.0f));
            sounds.Add(new Sound(content, "health50", 1.0f));
            sounds.Add(new Sound(content, "health25", 1.0f));
            sounds.Add(new Sound(content, "health5", 1.0f));
            sounds.Add(new Sound(content, "ammopkup", 1.0f));

            // Volumes above 1 are clamped by Sound.CreateInstance: 1.5 becomes 1, so these play at
            // the same full volume as the 1.0 entries.
            sounds.Add(new Sound(content, "poweruprespawn", 1.5f));

            //Powerups
            sounds.Add(new Sound(content, "haste", 1.5f));
            sounds.Add(new Sound(content, "holdable", 1.5f));
            sounds.Add(new Sound(content, "invisibility", 1.5f));
            sounds.Add(new Sound(content, "regeneration", 1.5f));
            sounds.Add(new Sound(content, "regen", 1.5f));
            sounds.Add(new Sound(content, "quaddamage", 1.5f));
            sounds.Add(new Sound(content, "protect3", 1.5f));
            sounds.Add(new Sound(content, "defense", 1.5f));

            sounds.Add(new Sound(content, "wearoff", 1.5f));

            
        }

        public void Play(string id, bool forceStop = true)
        {
            // String == is an exact, case-sensitive match, so "error" would not find "Error".
            Sound sound = (sounds.Where(x => x.Id == id)).FirstOrDefault();

            // An unknown id plays nothing and raises no error.
            if (sound != null)
            {
                // With forceStop false, the entry's existing instance is played again rather than
                // replaced.
                if (forceStop)
                {
                    // Replaces Instance, so the Play below starts a fresh instance from the
                    // beginning.
                    sound.CreateInstance();
                }

                sound.Instance.Play();
            }
        }
    }
}
