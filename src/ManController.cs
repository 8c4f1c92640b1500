/*
 * Walks a man tile by tile along a path of iso positions and reports the walking direction through
 * the state's actionState. SetPath either adopts a path at once, when it begins on the man's
 * current tile, or queues it in newPath. MoveByPath then recomputes the queued route from where
 * the man really is and swaps it in at a tile boundary. Once no path is left, MoveByPath settles
 * the action state and carries out a pending respawn or destroy. RecalcPath retries pathfinding to
 * the stored target and places the man there if it keeps failing.
 */
using UnityEngine;
using System.Collections;

public class ManController : IsoObject
{
    /// <summary>
    /// Default spawn tile (24, 18), returned by SpawnPos and copied into WorkerSpawnPos, which
    /// GetSpawnPos returns.
    /// </summary>
    public const float SPAWN_POS_X = 24;
    public const float SPAWN_POS_Y = 18;
    /// <summary>
    /// Tiles per second along one axis; at 60 frames per second a step is 0.025, so one tile takes
    /// 40 frames.
    /// </summary>
    public const float MOVESPEED = 1.5f;

    public Vector3 ZeroTileManPos = new Vector3(0.0f, -3.42f, 0);
    public Vector2 WorkerSpawnPos = SpawnPos();

    /// <summary>
    /// Both flags are acted on only once the man has no path left: a respawn runs once, and a
    /// destroy removes the object after hiding the doors.
    /// </summary>
    public bool needRespawn = false;
    public bool needDestroy = false;

    /// <summary>
    /// Values 1 to 4 are walking directions set by MoveByPath; Work (5) is what MachineController
    /// checks on a worker to animate its machine.
    /// </summary>
    public enum ActionState
    {
        Stop = 0,          //0
        DownLeft = 1,      //1
        DownRight = 2,     //2
        UpLeft = 3,        //3
        UpRight = 4,        //4
        Work = 5        //5
    };
 
    /// <summary>
    /// newPath holds a queued route, newPathWasCalculated says it has been recomputed from the
    /// man's real position, and pathLen records path.Count at that moment so the swap waits until a
    /// tile is reached.
    /// </summary>
    protected bool newPathWasCalculated = false;
    protected int pathLen = 0;

    /// <summary>
    /// Tiles still to visit, as boxed Vector2; path[0] is the tile being walked to.
    /// </summary>
    protected ArrayList path = new ArrayList();
    protected ArrayList newPath = new ArrayList();

    public static Vector2 SpawnPos()
    {
        return new Vector2(SPAWN_POS_X, SPAWN_POS_Y);
    }

    public ManState ManState
	{
		get { return (ManState)sceneObjectState; }
	}

    public override Vector2 GetSpawnPos()
    {
        return WorkerSpawnPos;
    }

    public override Vector3 ZeroTilePos()
    {
        return ZeroTileManPos;
    }

    /// <summary>
    /// Any non-empty path sets the target to its last tile. A path starting on the current tile
    /// replaces the walk at once and is stored by reference, so walking consumes the caller's list.
    /// Any other path replaces the queue and is later recomputed by MoveByPath, while an empty one
    /// simply drops any queued route.
    /// </summary>
    public void SetPath(ArrayList _path, bool _needDestroy)
    {
        Vector2 newPathStart = new Vector2(-1, -1);
        if (_path.Count > 0)
        {
            newPathStart = (Vector2)_path[0];
        }


        if (_path.Count > 0)
        {
            ManState.targetIsoPos = (Vector2)_path[_path.Count - 1];
        }

        if ((_path.Count != 0) && ((newPathStart.x == IsoPos.x) && (newPathStart.y == IsoPos.y)))
        {
            this.path = _path;
        }
        else
        {
            this.newPath = _path;
            this.newPathWasCalculated = false;
            this.pathLen = 0;
        }
        this.needDestroy = _needDestroy;
    }

    /// <summary>
    /// Keeps the current destroy flag.
    /// </summary>
    public void SetPath(ArrayList _path)
    {
        SetPath(_path, this.needDestroy);
    }

    public ArrayList GetPath()
    {
        return this.path;
    }

    /// <summary>
    /// Does nothing when the target tile is unwalkable, though the path is still cleared when
    /// asked. Otherwise pathfinding from the state's current tile is tried up to six times, logging
    /// the positions and unwalkable tiles on each failure, and the man is placed straight on the
    /// target if all six attempts fail.
    /// </summary>
    public void RecalcPath(bool _clearPath=true)
    {
        if (_clearPath)
        {
            path = new ArrayList();
        }

        if (!Singleton.Instance.workshopState.unwalkableTilesList.Exists(x => (x.curIsoPos == ManState.targetIsoPos)))
        {
            bool pathFinded = false;
            int debugIter = 0;
            while (!pathFinded)
            {
                ArrayList newPath = Singleton.Instance.workshop.GetPath(ManState.curIsoPos, ManState.targetIsoPos);
                if (newPath.Count > 0)
                {
                    SetPath(newPath);
                    pathFinded = true;
                }
                else
                {
                    Debug.LogWarning(ManState.curIsoPos);
                    Debug.LogWarning(ManState.targetIsoPos);

                    foreach (WorkshopTileState workshopTileState in Singleton.Instance.workshopState.unwalkableTilesList)
                    {
                        Debug.Log(workshopTileState.curIsoPos);
                    }
                }
                debugIter++;
                if (debugIter > 5)
                {
                    break;
                }
            }

            if (!pathFinded)
            {
                SetPositionIso(ManState.targetIsoPos);                
            }
        }
    }

    private void MoveByPath()
    {
        #region PathUpdate
        // Idle with a queued route: the first frame recomputes it from IsoPos to the queued
        // destination, and the next frame adopts it.
        if ((path.Count == 0) && (newPath.Count != 0))
        {
            if (newPathWasCalculated)
            {
                path = newPath;
                newPathWasCalculated = false;
                pathLen = 0;
                newPath = new ArrayList();
            }
            else
            {
                newPath = Singleton.Instance.workshop.GetPath(IsoPos, (Vector2)newPath[newPath.Count - 1]);
                newPathWasCalculated = true;
            }
        }
    #endregion

        if (path.Count != 0)
        {
            this.ManState.inTransit = true;

            Vector2 nextPoint = (Vector2)path[0];

            Vector2 curPos = IsoPos;

            #region NewPathUpdate
            // проверяем, не задано ли уже новое направление для перемещения
            if (newPath.Count != 0)
            {
                // A route queued mid-walk is recomputed from the tile being approached, and
                // pathLen remembers the current count; once that tile is reached and the count
                // drops, the new route takes over, so the switch happens on a tile boundary.
                if (!newPathWasCalculated)
                {
                    newPath = Singleton.Instance.workshop.GetPath(nextPoint, (Vector2)newPath[newPath.Count - 1]);
                    newPathWasCalculated = true;
                    pathLen = path.Count;
                }
                else if (this.pathLen != path.Count)
                {
                    path = newPath;
                    nextPoint = (Vector2)path[0];
                    newPathWasCalculated = false;
                    pathLen = 0;
                    newPath = new ArrayList();
                }
            }
            #endregion

            if (path.Count == 0)
            {
                Debug.LogError("ManController MoveByPath() if (path.Count == 0)");
            }
            else if ((nextPoint.x == curPos.x) && (nextPoint.y == curPos.y))
            {
                // тайл, до которого мы дошли заполняем следующим тайлом пути
                path.RemoveAt(0);
                // Standing on path[0] pops it and aims at the following tile.
                if (path.Count > 0)
                {
                    nextPoint = (Vector2)path[0];
                }
            }

            // Moves along one axis only: y when x already matches, otherwise x, so consecutive
            // path tiles are expected to differ in one coordinate. Reaching or passing the tile
            // snaps to it and pops it, so no step overshoots.
            if (curPos.x == nextPoint.x)
            {
                if (curPos.y > nextPoint.y)
                {
                    // Decreasing y faces DownRight, increasing y faces UpLeft, decreasing x faces
                    // DownLeft and increasing x faces UpRight.
                    this.ManState.actionState = (int)ManController.ActionState.DownRight;
                    curPos.y -= ManController.MOVESPEED * Time.deltaTime;

                    if (curPos.y <= nextPoint.y)
                    {
                        curPos.y = nextPoint.y;
                        if (path.Count > 0)
                        {
                            path.RemoveAt(0);
                        }
                    }
                }
                else
                {
                    this.ManState.actionState = (int)ManController.ActionState.UpLeft;
                    curPos.y += ManController.MOVESPEED * Time.deltaTime;
                    if (curPos.y >= nextPoint.y)
                    {
                        curPos.y = nextPoint.y;
                        if (path.Count > 0)
                        {
                            path.RemoveAt(0);
                        }
                    }
                }
            }
            else
            {
                if (curPos.x > nextPoint.x)
                {
                    this.ManState.actionState = (int)ManController.ActionState.DownLeft;
                    curPos.x -= ManController.MOVESPEED * Time.deltaTime;

                    if (curPos.x <= nextPoint.x)
                    {
                        curPos.x = nextPoint.x;
                        if (path.Count > 0)
                        {
                            path.RemoveAt(0);
                        }
                    }
                }
                else
                {
                    this.ManState.actionState = (int)ManController.ActionState.UpRight;
                    curPos.x += ManController.MOVESPEED * Time.deltaTime;
                    if (curPos.x >= nextPoint.x)
                    {
                        curPos.x = nextPoint.x;
                        if (path.Count > 0)
                        {
                            path.RemoveAt(0);
                        }
                    }
                }
            }

            // The fractional position is applied on every frame of the walk.
            SetPositionIso(curPos);
        }
        // A queued path that is still being recomputed is walked first: the man stops, respawns or
        // leaves only once no path is left.
        else if (newPath.Count == 0)
        {
            this.ManState.inTransit = false;

            // Walking ends in Stop; otherwise the state is recomputed from the current task.
            if (this.ManState.IsMoveActionState())
                this.ManState.actionState = (int)ActionState.Stop;
            else
                this.ManState.actionState = this.ManState.CalcCurrentActionState();

            // Cleared before ReSpawn, so the respawn runs once.
            if (needRespawn)
            {
                needRespawn = false;
                this.ManState.ReSpawn();
            }

            if (needDestroy)
            {
                WorkshopAnimator.Instance.HideDoors();
                Singleton.Instance.gameManager.DestroyGOScene(this.gameObject);
            }
        }

        // Runs on every call, whichever branch was taken.
        SetAnimation();
    }

    protected override void Start()
    {
        base.Start();
        // Unlike MachineController, the animator here is this object's own Animator component.
        animator = this.GetComponent<Animator>();
    }

    protected override void Update()
    {
        // The man moves before the base update runs.
        MoveByPath();
        base.Update();
    }
}
