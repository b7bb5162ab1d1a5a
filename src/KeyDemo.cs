using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KeyDemo : MonoBehaviour
{
	public GameObject canvas;
	public GameObject key;
	public GameObject bigKey; //process to demonstrate the key must be generated
	public GameObject bossKey;

	GameObject player; 
	GameObject obj;

	bool isCreated; // to check whether a key was created
	public int keyCount; //count how many keys are created
	bool enableBigKey;
	public AudioClip bigKeyClip;
	public AudioClip pop;
	public GameObject leftCol;
	public GameObject rightCol;

	// Start is called before the first frame update
	void Start()
    {
		enableBigKey = false;
		keyCount = 0;
		// No key spawns until Begin clears this flag 2 s later.
		isCreated = true; //so a key will be created only after the begin coroutine finishes
		StartCoroutine("Begin");
		bigKey.SetActive(false);
		canvas.SetActive(false);
		bossKey.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // player keeps the last object found, so Key can still spawn at that position.
        if(GameObject.FindGameObjectWithTag("Player"))
		{
			player = GameObject.FindGameObjectWithTag("Player");
		}

		if(!isCreated)
		{
			StartCoroutine("Key");
			isCreated = true; //to prevent more than 1 key created at a time
		}

		// The big key waits until the fifth key is spawned and the last one spawned has been
		// destroyed. KeyDemoObject destroys a key 1 s after it lands.
		if(keyCount == 5 && obj == null && !enableBigKey)
		{
			StartCoroutine("BigKey");
			enableBigKey = true; //to prevent more than 1 big key
		}

		Vector3 bounds = Camera.main.ScreenToWorldPoint(Vector3.zero);
		leftCol.transform.position = new Vector3(bounds.x, leftCol.transform.position.y, 0);
		rightCol.transform.position = new Vector3(-bounds.x, rightCol.transform.position.y, 0);
	}

	IEnumerator Key()
	{
		// A key spawns every 0.5 s until keyCount reaches 5.
		keyCount++;
		obj = Instantiate(key, player.transform.position, Quaternion.identity);
		obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(250, 350));
		yield return new WaitForSeconds(0.5f);
		if (keyCount < 5)
		{
			isCreated = false;
		}
	}

	IEnumerator Begin()
	{
		yield return new WaitForSeconds(2f);
		isCreated = false;
	}

	IEnumerator BigKey()
	{
		GetComponent<AudioSource>().PlayOneShot(bigKeyClip);
		bigKey.SetActive(true);
		yield return new WaitForSeconds(2f);
		// The big key idles for 2 s, pops 0.5 s later, and is then swapped for the boss key.
		bigKey.GetComponent<Animator>().SetTrigger("idle");
		yield return new WaitForSeconds(0.5f);
		GetComponent<AudioSource>().PlayOneShot(pop);
		bigKey.GetComponent<Animator>().SetTrigger("pop");
		bossKey.SetActive(true);
		Destroy(bigKey, 0.3f);
		canvas.SetActive(true);
	}
}
