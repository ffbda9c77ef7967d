/*
 * Spins a rigidbody wheel about its local x axis from the up and down arrow keys and feeds its
 * scaled spin to a shader as a motion amount.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the spin cap so the torque can keep adding speed.
        m_Rigidbody.maxAngularVelocity = 100;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.VelocityChange);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0, 0), ForceMode.VelocityChange);
        }

        // The x spin is negated and divided by 100, then clamped: an angular velocity of -40 gives
        // 0.4, clamped to 0.25.
        float wheelAngularVelocity = -m_Rigidbody.angularVelocity.x / 100f;
        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(wheelAngularVelocity, -0.25f, 0.25f));
        }
    }

    static class Uniforms
    {
        /// <summary>
        /// The shader property id is looked up once and reused each frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
