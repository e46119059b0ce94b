/*
 * Once at Start, plays each PlayButtons entry's TweenPosition forward. Every entry must have that
 * component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SoundOnAwake : MonoBehaviour {

    public GameObject[] PlayButtons;
    void Start ()
    {
        StartAnimBtns();
    }

    void StartAnimBtns()
    {
        for(int i = 0; i < PlayButtons.Length; i++)
        {
            PlayButtons[i].GetComponent<TweenPosition>().PlayForward();
        }
    }
}
