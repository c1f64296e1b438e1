/*
 * Gives each mango a random size (30 to 100%) and phase, then sways it about z at up to 30 degrees
 * per second.
 */
using UnityEngine;
public class MangoReward : MonoBehaviour {

    public Transform targetPosition;

    private float roatateDifference;
    
    private void Start()
    {
        float tempScale = Random.Range(0.3f, 1);
        roatateDifference = Random.Range(0, 50);
        transform.localScale *= tempScale;
    }
	private void Update () {
        transform.Rotate(Vector3.forward * 30 * Mathf.Sin(Time.time * 4 + roatateDifference) * Time.deltaTime);
	}
}
