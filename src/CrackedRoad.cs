/*
 * Removes its game object once more than two seconds of frame time have accumulated.
 */
using UnityEngine;

public class CrackedRoad : MonoBehaviour {
    
    float lifeTime = 0.0f;

    void Start () {
    
    }

    void Update () {
        lifeTime += Time.deltaTime;

        if(lifeTime > 2.0f)
        {
            Destroy(this.gameObject);
        }

    }
}
