using UnityEngine;

// The sides of a match; Neutral is the uncaptured state of a capture point, read as None.
public enum Team
{
    None = 0,
    Neutral = None,
    Red = 1,
    Blue = 2
}
