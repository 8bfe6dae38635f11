using UnityEngine;

/// <summary>The type of ButtonClick.__ScoreScript; nothing calls it.</summary>
public class Score : MonoBehaviour {
}
