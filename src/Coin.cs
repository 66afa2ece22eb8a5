/*
 * Bobs a pickup up and down and collects it when the player comes within 1.5 units, adding one to
 * PlayerControl.coins.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
    public float amplitude = 0.1f;
    public float speed = 1.0f;
    private float y0;
    private Vector3 tempPos;

    void Start()
    {
        tempPos = gameObject.transform.position;
        y0 = gameObject.transform.position.y;
    }

	void Update () 
    {
        // Sine around the starting height: with amplitude 0.1 and speed 1, y swings between y0-0.1
        // and y0+0.1 about every 6.3 seconds, while x and z stay as cached in Start.
        tempPos.y = y0 + (amplitude * Mathf.Sin(speed * Time.time));
        gameObject.transform.position = tempPos;
        
        if (Vector3.Distance(gameObject.transform.position, GameObject.FindGameObjectWithTag("Player").transform.position) < 1.5f) {
            PlayerControl.coins++;
            Destroy(gameObject);   
        }
	}
}
