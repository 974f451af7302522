/*
 * Holds an edible amount that refills to maxAmount on enable. Eat subtracts from it, shrinks the
 * mesh in proportion, and deactivates the object once the amount reaches zero or less.
 */
using UnityEngine;

//Attached on bait
public class Bait : MonoBehaviour {

    public Transform mesh;
    public float reachRadius = 1;
    public float maxAmount = 1;

    public float amount {get;private set;}

    void OnEnable()
    {
        amount = maxAmount;
    }

    public void Eat(float a)
    {
        amount -= a;
        // With maxAmount 1, eating 0.25 leaves amount 0.75 and scales the mesh to 0.75.
        float scale = amount / maxAmount;
        
        mesh.localScale = new Vector3(scale, scale, scale);

        if(amount <= 0)
        {
            OnRanOut();
        }
    }

    void OnRanOut()  
    {
        gameObject.SetActive(false);
    }
	
}
