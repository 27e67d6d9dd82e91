/*
 * Zoom view with one find task: finding "110_key" through m_zoneFindKey and m_layerKey's object
 * disables the zoom, and closing a nested zoom re-runs ValidateLayers.
 */
using UnityEngine;

public class Scene_110_zoom_crush : ZoomSceneRound 
{
	[SerializeField]
	private ActiveZone m_zoneFindKey;

	[SerializeField]
	private Sprite m_layerKey;

	public override void Awake ()
	{
		base.Awake ();
		Debug.Log("startLoc110 zoom crush");
	}
	
	public override void Start ()
	{
		base.Start ();
		
		AddFindToolTask("110_key", m_layerKey.gameObject, m_zoneFindKey, delegate(Task task) {
			Disable();
		});
	}
	
	public override void OnLeave ()
	{
		base.OnLeave ();
	}
	
	public override void OnZoomClose(ZoomScene zoom) 
	{
		base.OnZoomClose(zoom);
		ValidateLayers();
	}
	
	public override void ValidateLayers()
	{
		base.ValidateLayers();
	}
}
