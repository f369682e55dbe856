// Stand-in for the Cover Shooter asset-store package (CharacterHealth, AICharacterControl): only the
// members the game's scripts call. carDamage is the project's own addition to that asset: health set
// on a car's collider reaches the car's CarDamage.
using UnityEngine;

namespace CoverShooter
{
    public class CharacterHealth : MonoBehaviour
    {
        public float MaxHealth = 100;
        public CarDamage carDamage;
        float health = 100;

        /// <summary>Falling to 0 sends the object the OnDead message, once a death.</summary>
        public float Health
        {
            get { return health; }
            set
            {
                bool wasAlive = health > 0;
                health = value;
                if (carDamage)
                    carDamage.health = value;
                if (wasAlive && health <= 0)
                    EngineHost.Send(gameObject, "OnDead");
            }
        }
    }

    public class AICharacterControl : MonoBehaviour
    {
        public bool stay;

        public void OnResurect()
        {
            CharacterHealth characterHealth = GetComponent<CharacterHealth>();
            characterHealth.Health = characterHealth.MaxHealth;
        }
    }
}
