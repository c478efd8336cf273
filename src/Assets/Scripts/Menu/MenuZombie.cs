/*
 * Animates a menu zombie by picking a random texture once and then looping random attack
 * animations at random speeds, with short pauses between them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuZombie : MonoBehaviour
{
    public SkinnedMeshRenderer zombie;
    public List<Texture2D> textures = new List<Texture2D>();

    // Use this for initialization
    void Start()
    {
        StartCoroutine(PlayAnim());
        zombie.material.mainTexture = textures[Random.Range(0, textures.Count)];
    }

    private IEnumerator PlayAnim()
    {
        // Integer Random.Range excludes the upper bound, so this gives attack1 or attack2.
        string anim = "attack" + Random.Range(1, 3);
        animation[anim].speed = Random.Range(0.4f, 1.0f);
        animation.CrossFade(anim);
        // Divides by the speed to get the real playback time.
        yield return new WaitForSeconds(animation[anim].length / animation[anim].speed); //time till animation completes
        yield return new WaitForSeconds(Random.Range(0.5f, 1.3f)); //freetime in between
        // Starts itself again to keep the loop going.
        StartCoroutine(PlayAnim());
    }
}
