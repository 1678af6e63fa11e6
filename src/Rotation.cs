/*
 * Spins the target around its local z axis in 30-degree steps, taking at most one step per frame
 * once more than 0.1 seconds have passed.
 */
using UnityEngine;

public class Rotation : MonoBehaviour 
{
    public Transform m_target;

    float m_lastTime;
    // Use this for initialization
    void Enable()
    {
        m_lastTime = Time.time;
    }

    // Update is called once per frame
    void Update () 
    {
        // Measuring from the last step rather than adding to it lets a long frame delay the next
        // step instead of queuing extra ones.
        if (Time.time - m_lastTime > 0.1f)
        {
            m_target.localEulerAngles = new Vector3(m_target.localEulerAngles.x, m_target.localEulerAngles.y,
                                m_target.localEulerAngles.z + 30);
            m_lastTime = Time.time;
        }
    }
}
