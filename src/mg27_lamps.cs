using System.Collections.Generic;
using UnityEngine;

// A lamp of the field; lit by the hooks joined to it.
public class mg27_lamps : GameElement
{
	public Point posOnMap;
	public bool swiched;
	public List<mg27_elhook> m_joined_hooks = new List<mg27_elhook>();

	bool m_shownLit;

	// Lit is the state a win needs.
	public bool winSwich => swiched;

	protected override void Update()
	{
		base.Update();
		if (swiched != m_shownLit) Debug.Log(name + (swiched ? " lit" : " off"));
		m_shownLit = swiched;
	}
}
