/// <summary>
/// One-shot countdown: after Start, Update(dt) counts down the interval and then raises tick once.
/// </summary>
public class Timer
{
	public event VoidCallback tick;

	private float m_interval;
	private float m_elapsed = 0;
	private bool m_running = false;

	public Timer(float interval)
	{
		m_interval = interval;
	}

	public void Start()
	{
		m_elapsed = 0;
		m_running = true;
	}

	public void Update(float deltaTime)
	{
		if (!m_running)
		{
			return;
		}
		m_elapsed += deltaTime;
		if (m_elapsed >= m_interval)
		{
			m_running = false;
			if (tick != null)
			{
				tick();
			}
		}
	}
}
