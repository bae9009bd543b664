/*
 * Scrolls the credits from startPos to endPos while playing the credits music at normal pitch,
 * starting the music at once and the movement after a two-second hold.
 */
using UnityEngine;
using System.Collections;

public class s_menu_CreditsScroll : MonoBehaviour {
    public Transform startPos;
    public Transform endPos;

    public float scrollSpeed;

    public AudioSource source;
    public AudioClip creditsMusic;

    // Use this for initialization
    void Start()
    {
        transform.position = startPos.position;
        RollCredits();
    }

    void RollCredits()
    {
        StartCoroutine(ScrollCredits());
        source.clip = creditsMusic;
        source.pitch = 1;
        source.Play();
    }

    IEnumerator ScrollCredits()
    {
        yield return new WaitForSeconds(2);

        float passed = 0f;

        // scrollSpeed is a duration in seconds, so a larger value scrolls more slowly; with 30,
        // the credits are halfway at 15 seconds.
        while (passed < scrollSpeed)
        {
            passed += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos.position, endPos.position, passed / scrollSpeed);
            yield return null;
        }
    }
}
