// The tips shown in turn when a tool is used where it does nothing.
public class WrongTipInfo
{
	string[] m_tips = { "wrong_use_1", "wrong_use_2", "wrong_use_3" };
	int m_next;

	public string GetNext()
	{
		string tip = m_tips[m_next];
		m_next = (m_next + 1) % m_tips.Length;
		return tip;
	}
}
