/*
 * Animates a revealed hacker: it pulses in size, flies to the matching face under the object
 * tagged Portraits, then receives a handcuff child. HackersController assigns handcuff right after
 * instantiating it, before this Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
// This script control the enemie after he is reveled
public class HackerReveled : MonoBehaviour {
    
    private GameObject portrait;
    public GameObject handcuff;

	void Start () {
        
        GetComponent<RectTransform>().localScale = Vector3.one;
        // Keeps the first seven characters, and that name is then looked up as a child of the
        // portraits object.
        gameObject.name = gameObject.name.Remove(7);
        portrait = GameObject.FindGameObjectWithTag("Portraits");
        StartCoroutine("AnimatePortrait");
	}
	
    IEnumerator AnimatePortrait()
    {
        iTween.PunchScale(gameObject, Vector3.one * 3, 3);
        yield return new WaitForSeconds(2);
        iTween.MoveTo(gameObject, portrait.transform.FindChild(gameObject.name).position, 2);
        yield return new WaitForSeconds(2);
        GameObject cuffs = (GameObject)Instantiate(handcuff, transform.position, Quaternion.identity);
        cuffs.GetComponent<RectTransform>().SetParent(this.transform);
    }
}
