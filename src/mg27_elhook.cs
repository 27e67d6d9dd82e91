using System;
using UnityEngine;

// A hook dragged onto the field; its two ends (offsets from its cell) join lamps.
public class mg27_elhook : GameElement
{
	const float FLY_TIME = 0.5f;

	public static mg27_elhook slectedHook;

	public Point pointHook1;
	public Point pointHook2;
	public Point posOnMap = new Point(-1, -1);
	public bool deployed;
	public bool selected;
	public bool isFlying;
	public bool m_isDrag;
	public Action<MouseResponder> OnHookMouseDown;

	Vector2 m_home;

	void Awake()
	{
		m_home = transform.position;
	}

	void OnMouseDown()
	{
		if (reachable && OnHookMouseDown != null) OnHookMouseDown(this);
	}

	// Whether the point is over the hook (its placeholder is a unit square).
	public bool IsCasted(Vector3 mousePos)
	{
		return visible && Math.Abs(mousePos.x - x) <= 0.5f && Math.Abs(mousePos.y - y) <= 0.5f;
	}

	public void DeployAnim(float cellWidth, float cellHeight, bool deploy = true)
	{
		deployed = deploy;
		Debug.Log(name + (deploy ? " deployed at " + globalPos : " folded"));
	}

	// Flies back to where it started.
	public void GoBeck()
	{
		isFlying = true;
		Debug.Log(name + " flies back to " + m_home);
		MoveTo(m_home, FLY_TIME);
		Animate(FLY_TIME, t => { }, () => isFlying = false);
	}
}
