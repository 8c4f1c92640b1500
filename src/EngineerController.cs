/*
 * A man controller that only adds an editable engineer spawn position.
 */
using UnityEngine;

public class EngineerController : ManController {

    public Vector2 engineerSpawnPos = new Vector2(24, 16);
}
