using Microsoft.Xna.Framework;

namespace SuperNFK
{
    /// <summary>
    /// A fighter's speed, health and power-up.
    /// </summary>
    public class Ability
    {
        private const float abilityTime = 10f; //sec
        ItemObject.ItemType ability;
        float abilityElapsed;

        public float Speed;
        public int MaxHealth = 100;
        public int Health;
        // True while a power-up is active.
        public bool IsAbilityEnabled;

        public Ability(bool isAbilityEnabled)
        {
            IsAbilityEnabled = isAbilityEnabled;
            Health = MaxHealth;
        }

        public void RemoveHealth(int value)
        {
            Health -= value;
        }

        public bool HasAbility(ItemObject.ItemType type)
        {
            return IsAbilityEnabled && ability == type;
        }

        public Color GetPlayerColor()
        {
            return HasAbility(ItemObject.ItemType.Quad) ? Color.DeepSkyBlue : Color.White;
        }

        /// <summary>
        /// Gives the power-up for abilityTime seconds, starting the time anew.
        /// </summary>
        public void GiveAbility(ItemObject.ItemType type)
        {
            ability = type;
            IsAbilityEnabled = true;
            abilityElapsed = 0;
        }

        /// <summary>
        /// Counts the power-up's time; when it runs out, the power-up wears off with "wearoff".
        /// </summary>
        public void Update(float elapsed)
        {
            if (!IsAbilityEnabled)
                return;

            abilityElapsed += elapsed;
            if (abilityElapsed >= abilityTime)
            {
                IsAbilityEnabled = false;
                Common.SoundManager.Play("wearoff");
            }
        }
    }
}
