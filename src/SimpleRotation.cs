/*
 * Spins this object every frame by rotationSpeed degrees per second on each axis.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour
{
    public Vector3 rotationSpeed;

    private void Update()
    {
        transform.Rotate(this.rotationSpeed * Time.deltaTime);
    }
}
