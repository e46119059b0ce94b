/*
 * Holds inspector-set particle objects, sound clips, a blood effect and hit audio.
 */
using UnityEngine;

public class AssignPArticleList : MonoBehaviour
{

    public GameObject[] particlesList;
    public AudioClip[] soundList;
    public GameObject bloodParticle;
    public AudioSource HitSound;
}
