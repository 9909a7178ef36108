/*
 * Basic run state. Each frame it plays the run animation and moves the role along its facing
 * direction, unless an Enemy-layer collider lies within 0.8 units ahead. The move speed can be
 * scaled by buffs and restored through the record and reset pair.
 */
using UnityEngine;

public class PlayerRun : RoleState
{
    [InspectorShow("移动速度")]
	public float m_MoveSpeed;
	private float m_MoveSpeedInit;


	public override void OnEnter()
	{
		
	}

	public override void OnExit()
	{
		
	}

	public override void OnUpdate()
	{
		PlayAni(E_AniState.Run);
        RaycastHit hit;
        // Moving only when the ray hits nothing stops the player from walking into an enemy.
        if (!Physics.Raycast(new Ray(transform.position, Role.GetDirV3()), out hit, 0.8f, LayerMask.GetMask("Enemy")))
        {
            transform.Translate(Role.GetDirV3() * m_MoveSpeed * Time.deltaTime);
        }
	}

	public override void RecordValue()
	{
		m_MoveSpeedInit = m_MoveSpeed;
	}

	public override void ResetRecordValue()
	{
		m_MoveSpeed = m_MoveSpeedInit;
	}

	public void ModifyMoveSpeed(float value)
	{
		// The change compounds: a speed of 5 with value 0.1 becomes 5.5, and then 6.05 after a
		// second call, until ResetRecordValue.
		m_MoveSpeed *= (1+ value);
	}
}
