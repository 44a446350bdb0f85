/*
 * Holds a single public int, targetBall; Host.Build sets 3.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public int targetBall;
}
