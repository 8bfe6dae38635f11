using UnityEngine;

/// <summary>
/// The bow: the round's arrows, time, powerups and score that the arrows read and write, and the
/// target that it moves.
/// </summary>
public class DrawBow : MonoBehaviour {

	public bool m_isBowReady = true;
	public int m_arrowsToUse;
	public int m_allArrows;
	public int m_relasedArrows;
	public int m_inTarget;
	public float m_timeLeft;
	// True when the round is timed, so time powerups give seconds instead of arrows.
	public bool m_bonusFate;
	public UILabel m_arrowsOrTimeLeftLabel;
	public int m_selectedPowerup;
	public int m_scoreMult = 1;
	// 1 bronze, 2 silver, 3 gold; the next shot is coloured while m_colorArrowUsed is set.
	public int m_arrowColor;
	public bool m_colorArrowUsed;
	public int m_totalscore;

	public Transform m_target;
	// The corners of the area that the target moves in.
	public Vector2 m_targetMin;
	public Vector2 m_targetMax;

	/// <summary>Moves the target to a new random place inside the bounds.</summary>
	public void ChangeTargetPosition(bool targetHit)
	{
		m_target.position = new Vector3(Random.Range(m_targetMin.x, m_targetMax.x), Random.Range(m_targetMin.y, m_targetMax.y));
	}
}
