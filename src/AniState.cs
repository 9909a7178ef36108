using UnityEngine;

public class AniState : MonoBehaviour {

	void Start () {
		
	}

	/// <summary>
	/// 状态更新
	/// </summary>
	public void UpdateState() {
	}
}
