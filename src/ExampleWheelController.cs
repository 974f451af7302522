/*
 * Turns a rigidbody wheel with the arrow keys by adding torque about its local X axis. It passes
 * the clamped angular speed to a material property, and Uniforms looks up that property ID once.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class ExampleWheelController : MonoBehaviour
{
    private static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    public float acceleration;
    public Renderer motionVectorRenderer;

    private Rigidbody m_Rigidbody;

    // Use this for initialization
    private void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the spin limit so the wheel can turn faster than the engine's default allows.
        m_Rigidbody.maxAngularVelocity = 100;
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow)) {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1*acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1 * acceleration, 0, 0), ForceMode.Acceleration);
        }

        // An angular X of -20 gives 0.2, and -50 gives 0.5, which the clamp below cuts to 0.25.
        var offset = -m_Rigidbody.angularVelocity.x / 100;

        if (motionVectorRenderer) {
            // Renderer.material gives this renderer its own material instance.
            motionVectorRenderer.material.SetFloat(
                Uniforms._MotionAmount, 
                Mathf.Clamp(offset, -.25f, .25f)
            );
        }
    }
}
