// Stand-in for Unity's Standard Assets AI character control: only the dead flag that scripts set.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class AICharacterControl : MonoBehaviour
    {
        public bool isDead;
    }
}
