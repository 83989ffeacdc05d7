/*
 * Knocks obstacles away when they touch this object, either through a trigger or a physical
 * collision. It spawns explosionPrefab, stops the obstacle's moveScriptXYZ, frees its rigidbody
 * and gives it random linear and angular velocity. The obstacle is then untagged so the same
 * object is not handled twice.
 */
using UnityEngine;

public class pushTraffic : MonoBehaviour {


    public Transform explosionPrefab;

    /// <summary>
    /// Per-axis bounds for the random launch velocity; each axis is drawn separately between its
    /// matching min and max.
    /// </summary>
    public Vector3 minimalExplosionValues;
    public Vector3 maximalExplosionValues;

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Obstacle")
        {
            Vector3 mPos = other.gameObject.transform.position;
            if(explosionPrefab != null)
            {
                Instantiate(explosionPrefab, mPos, Quaternion.identity);
            }

            // Disabled so it stops resetting the velocity every physics step; obstacles must carry
            // both moveScriptXYZ and a Rigidbody.
            moveScriptXYZ mmS = other.gameObject.GetComponent<moveScriptXYZ>();
            mmS.enabled = false;
            Rigidbody objRB = other.gameObject.GetComponent<Rigidbody>();
            objRB.constraints = RigidbodyConstraints.None;

            mPos = other.gameObject.transform.position;
            mPos.y = 0.1f;
            
            Vector3 vel = objRB.velocity;
            vel.y = Random.Range(minimalExplosionValues.y, maximalExplosionValues.y);
            vel.x = Random.Range(minimalExplosionValues.x, maximalExplosionValues.x);
            vel.z = Random.Range(minimalExplosionValues.z, maximalExplosionValues.z);
            objRB.velocity = vel;
            
            // These calls use the integer overload of Random.Range, so each spin is a whole number
            // from 0 to 359; Unity caps the result at the rigidbody's maxAngularVelocity.
            float xRot = Random.Range(0, 360);
            float yRot = Random.Range(0, 360);
            float zRot = Random.Range(0, 360);
            objRB.angularVelocity = new Vector3(xRot, yRot, zRot);
            
            other.gameObject.tag = "Untagged";
        }
    }
    

    
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Obstacle")
        {
            // Spawns the explosion at the first contact point, rotated so its up axis follows the
            // contact normal.
            ContactPoint contact = collision.contacts[0];
            Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
            Vector3 mPos = contact.point;

            if (explosionPrefab != null)
            {
                Instantiate(explosionPrefab, mPos, rot);
            }

            moveScriptXYZ mmS = collision.gameObject.GetComponent<moveScriptXYZ>();
            mmS.enabled = false;
            Rigidbody objRB = collision.gameObject.GetComponent<Rigidbody>();
            objRB.constraints = RigidbodyConstraints.None;

            mPos = collision.gameObject.transform.position;
            mPos.y = 0.1f;

            Vector3 vel = objRB.velocity;
            vel.y = Random.Range(minimalExplosionValues.y, maximalExplosionValues.y);
            vel.x = Random.Range(minimalExplosionValues.x, maximalExplosionValues.x);
            vel.z = Random.Range(minimalExplosionValues.z, maximalExplosionValues.z);
            objRB.velocity = vel;

            float xRot = Random.Range(0, 360);
            float yRot = Random.Range(0, 360);
            float zRot = Random.Range(0, 360);
            objRB.angularVelocity = new Vector3(xRot, yRot, zRot);

            collision.gameObject.tag = "Untagged";
        }
    }
}
