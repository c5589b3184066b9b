using UnityEngine;

/// <summary>
/// Simple texture scrolling script. Scrolls the texture on a mesh.
/// </summary>
public class ScrollTexture : MonoBehaviour
{

	/// <summary>
	/// UV offset added per second.
	/// </summary>
	[SerializeField]
	private Vector2 uvAnimationRate = new Vector2(1.0f, 1.0f);

	// The index of the material you want to process. Necessary for meshes with more than 1 material.
	[SerializeField]
	private int MaterialIndex = 0;

	/// <summary>
	/// With _useDelay on, scrolling pauses for _delaySeconds each time the offset has moved by
	/// _uvPeriod on both axes, then restarts from the start offset.
	/// </summary>
	[SerializeField] private bool _useDelay;
	[SerializeField] private Vector2 _uvPeriod;
	[SerializeField] private float _delaySeconds;
	private bool _pause;

	[SerializeField] Vector2 _prevOffset;
	Vector2 _startOffset;

	// Name of the shader property. It's usually "_MainTex" on most shaders.
	[SerializeField]
	private string shaderTextureProp = "_MainTex";

	private Vector2 uvOffset = Vector2.zero;
	float _startTime = -1;

	void Start()
	{
		_startTime = Time.time;
		if (GetComponent<Renderer>().enabled == true)
		{
			// The offset is read only when the renderer is enabled at start; otherwise the start
			// offset stays zero.
			_startOffset = GetComponent<Renderer>().materials[MaterialIndex].GetTextureOffset(shaderTextureProp);
			uvOffset = _startOffset;
			_prevOffset = uvOffset;
		}
	}

	void LateUpdate()
	{
		if (GetComponent<Renderer>().enabled == true)
		{
			// The change is measured against _prevOffset, which is set only in Start, so the
			// period counts from the first offset.
			Vector2 currentOffset = GetComponent<Renderer>().materials[MaterialIndex].GetTextureOffset(shaderTextureProp);
			Vector2 offsetChange = currentOffset - _prevOffset;
			if (_useDelay && !_pause &&
				offsetChange.x >= _uvPeriod.x && offsetChange.y >= _uvPeriod.y)
			{
				_pause = true;
				_startTime = Time.time;
				uvOffset = _startOffset;
				// Resetting to the start offset makes the change zero again, so the pause is not
				// triggered twice.
				GetComponent<Renderer>().materials[MaterialIndex].SetTextureOffset(shaderTextureProp, _startOffset);
			}
			if (_pause && Time.time - _startTime >= _delaySeconds)
			{
				_startTime = Time.time;
				_pause = false;
			}
			// Without the delay option, the pause flag is never set and scrolling never stops.
			if (!_useDelay || !_pause)
			{
				uvOffset += (uvAnimationRate * Time.deltaTime);
				GetComponent<Renderer>().materials[MaterialIndex].SetTextureOffset(shaderTextureProp, uvOffset);
			}
		}
	}
}
