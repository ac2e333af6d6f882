/*
 * Records a drawn stroke as a list of points shown by a LineRenderer, placing sphere colliders at
 * spaced points so FreeElements can be attached there, and later animates the stroke away while
 * paying out mana. CreatePoint, CreateInstantCollisionPoint and AddElementToPointLine read the
 * mouse position and append to linePoint. When a collider is made at a point, the same
 * LineCollisionPoint instance is also added to linePointCollision. DestroyAnimationLine starts the
 * removal; Update then consumes linePointCollision from its head, shortening the drawn line,
 * destroying attached elements and calling CreateManaPoint, which reports mana to player stats and
 * the active flow. DestroyInstant instead turns the line into a particle mesh and clears
 * everything at once.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LineCollisionPoint
{
    public FreeElement element;
    public Vector3 pos;
    public bool isLinePoint = true;
    public LineCollisionPoint()
    {
    }
    /// <summary>
    /// Drops z; used to work out the 2D flight direction of mana markers.
    /// </summary>
    public Vector2 GetVec2()
    {
        return new Vector2(pos.x, pos.y);;
    }
}
public class Line : MonoBehaviour
{

    public string Name;
    public Utils.LINE_TYPE typeLine;
    /// <summary>
    /// Every vertex drawn, in drawing order; the renderer's vertex count follows its length.
    /// </summary>
    public List<LineCollisionPoint> linePoint = new List<LineCollisionPoint>();
    /// <summary>
    /// Vertices that got a collider, in order; entries are the same objects as in linePoint, which
    /// Update relies on when it finds them by reference with IndexOf.
    /// </summary>
    public List<LineCollisionPoint> linePointCollision = new List<LineCollisionPoint>();
    /// <summary>
    /// Parent of the collider objects; DestroyCollisionPoint removes all its children.
    /// </summary>
    public GameObject Colliders;
    public bool _isActiveLine;
    private bool _isDestroyLine;
    private bool _canDestroy = false;
    private bool _isPause;
    private bool _isManaUnlock;
    private bool _isInterpolate;
    private bool _isManaMultiplayer;

    private LineRenderer lineRenderer;
    private GameObject g;
    private GameObject _particle;
    private GameObject _tempObject;
    private GameObject _goodDestroy;
    private GameObject _manaPoint;

    private int _lengthOfLineRenderer;
    /// <summary>
    /// Elements destroyed so far in the current removal; also the amount paid by distance-based
    /// mana markers.
    /// </summary>
    private int _manaMultiplay;
    /// <summary>
    /// Set by DestroyAnimationLine(bool, int); while _manaMultiplay stays below it, elements pay
    /// +15 and distance markers pay the ordinary rate.
    /// </summary>
    private int _destroyElementCount = 0;
    private int _totalManaPoint;
    private int _manaMulti = 0;
    private int _actualManaAdd;
    private float _actualDistance;
    private float _totalLenghtOfLine;
    /// <summary>
    /// Drawn length between colliders, before Start scales it.
    /// </summary>
    private float _distLenght = 40f;
    private float _TimeToDestroy = 0.2f;
    /// <summary>
    /// Starting at 0.5 lets the first removal step run on the first destroy frame, since it already
    /// exceeds the 0.028 threshold.
    /// </summary>
    private float _actualTimeDestroy = 0.5f;

    private int _actualCountDist;
    private bool _lastMana;
    private int _lastManaCount;
    private bool _isElementManaCreate;
    private Color _manaColor = Color.red;
    /// <summary>
    /// Distance mana is paid on every second collision point removed.
    /// </summary>
    private int _distanceMana = 2;
    /// <summary>
    /// Direction of the last mana marker, reused when no next collision point gives one.
    /// </summary>
    private Vector2 _prevDirection = Vector2.zero;
    protected virtual void Start()
    {
        lineRenderer = gameObject.GetComponent<LineRenderer>();
         // Reference object whose local space GetActualPoint converts mouse positions into.
         g = new GameObject("g");
            _goodDestroy = LineManager.GoodDestroyParticle;
         _manaPoint = LineManager.ManaPoint;
        // Scales the collider spacing by the ratio of screen width to Utils.DestinityWidth.
        _distLenght = _distLenght * (Screen.width / Utils.DestinityWidth);
    }


    protected virtual void Update()
    {
        if (_isDestroyLine && !_isPause)
        {           
            _actualTimeDestroy += Time.deltaTime;
            // Removes one collision point per 0.028 s step, so the line shrinks from where it was
            // started.
            if (_actualTimeDestroy >= 0.028f)
            {
                if (linePointCollision.Count > 0)
                {
                    if (linePointCollision[0].isLinePoint)
                    {
                        // Points not found in linePoint are dropped, and the return skips this
                        // frame's vertex-count update.
                        int index = linePoint.IndexOf(linePointCollision[0]);
                        if (index == -1)
                        {
                            linePointCollision.RemoveAt(0);
                            return;
                        }
                        // Drops every vertex before this collision point; the point itself becomes
                        // the new line start.
                        linePoint.RemoveRange(0, index);
                        // Each attached element is destroyed after 2 and counted; while the count
                        // is below _destroyElementCount it pays a +15 marker that replaces this
                        // step's distance payment. With count 3, the first two elements pay +15
                        // and the third does not.
                        if (_canDestroy && linePointCollision[0].element != null)
                        {
                            linePointCollision[0].element.DestroyOnTime(2);
                            _manaMultiplay++;
                            if(_isManaUnlock && _manaMultiplay < _destroyElementCount)
                            {
                                CreateManaPoint(15, true);
                                _isElementManaCreate = true;
                            }
                        }
                    }
                    if(!_isElementManaCreate)
                    {
                    // Between elements, each _distanceMana-th step pays a marker worth the
                    // elements destroyed so far.
                    if (_isManaUnlock && _manaMultiplay < _destroyElementCount && _manaMultiplay > 0)
                    {
                        _actualCountDist++;
                        if (_actualCountDist >= _distanceMana)
                        {
                            CreateManaPoint();
                            _actualCountDist = 0;
                        }
                    }
                    else if (!_lastMana && _isManaUnlock && _manaMultiplay > 0)
                    {                       
                        // Once the element count is reached, up to three closing payments follow:
                        // +15 on the first step if only one point is left, then on each second
                        // step a marker one below the multiplier (decremented and restored around
                        // the call), then +15, after which _lastMana stops payments.
                        _actualCountDist++;
                        if(_actualCountDist == 1 && linePointCollision.Count == 1)
                        {
                            CreateManaPoint(15, true);
                        }
                        if (_actualCountDist >= _distanceMana)
                        {
                            _lastManaCount++;
                            if (_lastManaCount > 1 || linePointCollision.Count == 1)
                            {
                                CreateManaPoint(15, true);
                            }
                            else
                            {
                                _manaMultiplay--;
                                CreateManaPoint();
                                _manaMultiplay++;
                            }
                            if (_lastManaCount > 1)
                            {
                                _lastMana = true;
                            }
                            _actualCountDist = 0;
                        }
                    }
                    }
                    else
                    {
                        // The per-element +15 stood in for this step's distance payment; clear the
                        // flag for the next step.
                        _isElementManaCreate = false;
                    }
                    // Removed only after mana is created, since CreateManaPoint reads this head
                    // entry and the next one.
                    linePointCollision.RemoveAt(0);
                }
                _actualTimeDestroy = 0;
                
            }
            
                // Lowering the vertex count keeps the renderer in step with linePoint; because
                // DestroyAnimationLine wrote positions in reverse, the trimmed tail vertices are
                // those removed from linePoint's start.
                _lengthOfLineRenderer = linePoint.Count;
                lineRenderer.SetVertexCount(_lengthOfLineRenderer);
               
                // With all collision points consumed the removal ends; a single-move mana
                // challenge receives the total paid before the state is reset.
                if (linePointCollision.Count == 0)
                {
                    if (LevelManager.isChallenge && GameManager.SGameType == EndType.SingleMoveMana)
                    {
                        FlowChallenge.Instance.SetSingleMoveMana(_totalManaPoint);
                    }
                   this._ResetData();
                }


        }
   }

    /// <summary>
    /// Create ManaPoint on actual line
    /// </summary>
    protected virtual void CreateManaPoint(int manaCout = 0, bool isElement = false)
    {
        // Requires at least one collision point; the marker appears at the head point and moves
        // toward the next one, or keeps the previous direction when the head is the last.
        Vector3 pos = linePointCollision[0].pos;
        Vector2 dir = Vector2.zero;
        _actualManaAdd = 0;
        if (linePointCollision.Count > 1)
        {
            dir = linePointCollision[1].GetVec2() - linePointCollision[0].GetVec2();
        }
        else
        {
            dir = _prevDirection;                  
        }
         GameObject manaPointInstance = Instantiate(_manaPoint) as GameObject;
        manaPointInstance.transform.position = pos;
        manaPointInstance.GetComponent<ManaPointEarn>().direction = dir;
        // Element markers pay the given amount and are enlarged; others pay _manaMultiplay, plus
        // ManaMulti in multiplayer mana mode, so 3 destroyed with ManaMulti 2 shows +5.
        if(isElement)
        {
            manaPointInstance.GetComponent<TextMesh>().text = "+" + manaCout.ToString();
            _actualManaAdd += manaCout;
            manaPointInstance.transform.localScale = new Vector3(30f, 30f, 30f);
        }
        else if(!_isManaMultiplayer)
        {
            manaPointInstance.GetComponent<TextMesh>().text = "+" + _manaMultiplay.ToString();
            _actualManaAdd += _manaMultiplay;
        }
        else
        {
            manaPointInstance.GetComponent<TextMesh>().text = "+" + (_manaMultiplay + _manaMulti).ToString();
            _actualManaAdd += _manaMultiplay + _manaMulti;
        }

        // Persistent mana stats are credited only outside mini-games and challenges.
        if (!LevelManager.isMiniGame && !LevelManager.isChallenge)
        {
            PlayerStatInfo.AddManaPoint(_actualManaAdd);
        }
        
        _totalManaPoint += _actualManaAdd;
        _AddActualManaToMangers();
        _prevDirection = dir;
    }

    /// <summary>
    /// Add mana on TopBar or FreeElementFlowSpawner
    /// </summary>
    private void _AddActualManaToMangers()
    {
        // Mini-game, endless and challenge modes turn mana into score, and mana-store challenges
        // also credit FlowChallenge; otherwise mana-store games credit whichever of Flow4Gameplay
        // or FlowChallenge is the current state.
        if (LevelManager.isMiniGame || LevelManager.isEndless || LevelManager.isChallenge)
        {
            PlayerStatInfo.Score += _actualManaAdd;
            if (LevelManager.isChallenge && GameManager.SGameType == EndType.ManaStore)
            {
                FlowChallenge.Instance.AddMana(_actualManaAdd);
            }
        }
        else
        {
            if (GameManager.SGameType == EndType.ManaStore)
            {
                if (GameManager.GetCurrentState == Flow4Gameplay.Instance)
                {
                    Flow4Gameplay.Instance.AddMana(_actualManaAdd);
                }
                else if (GameManager.GetCurrentState == FlowChallenge.Instance)
                {
                    FlowChallenge.Instance.AddMana(_actualManaAdd);
                }
            }
        }
    }
    public int ManaMulti
    {
        get { return _manaMulti; }
        set { _manaMulti = value; }
    }
    public bool IsActiveLine
    {
        get { return _isActiveLine; }
        set { _isActiveLine = value; }
    }

    public bool IsDestroyLine
    {
        get { return _isDestroyLine; }
        set { _isDestroyLine = value; }
    }

    public bool IsPause
    {
        get { return _isPause; }
        set { _isPause = value; }
    }

    public bool IsManaUnlock
    {
        get { return _isManaUnlock; }
        set { _isManaUnlock = value; }
    }

    public bool IsManaMultiplayer
    {
        get { return _isManaMultiplayer; }
        set { _isManaMultiplayer = value; }
    }


    public virtual void AddElementToPointLine(FreeElement element)
    {
        
        // Starting a line from an element clears leftovers and places one point at the mouse that
        // is both a vertex and a collision point.
        if (linePointCollision.Count == 0)
        {
            linePoint.Clear();
            _lengthOfLineRenderer = 0;
            lineRenderer.SetVertexCount(0);
            _lengthOfLineRenderer++;
            Vector3 pointActual = this.GetActualPoint();
            LineCollisionPoint collisionPointInstance = new LineCollisionPoint();
            collisionPointInstance.pos = pointActual;
            linePoint.Add(collisionPointInstance);
            this._CreateCollisionPoin(pointActual);
            linePointCollision.Add(collisionPointInstance);
            lineRenderer.SetVertexCount(_lengthOfLineRenderer);
            lineRenderer.SetPosition(_lengthOfLineRenderer - 1, pointActual);
        }
        // If the last collision point already holds an element, a new one is made at the mouse,
        // and index, the old count, addresses it: with 3 points, the new one at index 3 gets the
        // element.
        int index = linePointCollision.Count;
        if (linePointCollision[index - 1].element != null)
        {
            CreateInstantCollisionPoint();
            linePointCollision[index].element = element;
        }
        else
        {
            linePointCollision[index - 1].element = element;
        }
    }


    public virtual Vector3 CreateInstantCollisionPoint()
    {
        // Like CreatePoint, but always places a collider regardless of the length drawn.
        Vector3 pointActual = this.GetActualPoint();
        LineCollisionPoint collisionPointInstance = new LineCollisionPoint();
        collisionPointInstance.pos = pointActual;
        this._CreateCollisionPoin(pointActual);
        linePointCollision.Add(collisionPointInstance);
        _lengthOfLineRenderer++;
        linePoint.Add(collisionPointInstance);
        lineRenderer.SetVertexCount(_lengthOfLineRenderer);
        lineRenderer.SetPosition(_lengthOfLineRenderer - 1, pointActual);
          return pointActual;
    }

    public virtual Vector3 CreatePoint()
    {
        IsActiveLine = true;
        _isInterpolate = false;
        Vector3 pointActual = this.GetActualPoint();
        LineCollisionPoint collisionPointInstance = new LineCollisionPoint();
        collisionPointInstance.pos = pointActual;
        // _actualDistance sums drawn length since the last collider, because _CreateCollisionPoin
        // zeroes it.
        if (_lengthOfLineRenderer > 0)
        {
            float dist = (pointActual - linePoint[_lengthOfLineRenderer - 1].pos).magnitude;
            _actualDistance += dist;
            if (_actualDistance >= _distLenght)
            {
                // The latest segment is split into equal steps, each with a collider: spacing 40
                // and distance 100 give 2 steps, at the midpoint and at the mouse point.
                int repeatNumber = (int)(_actualDistance / _distLenght);
                Vector3 dir = (pointActual - linePoint[_lengthOfLineRenderer - 1].pos) / repeatNumber;
                Vector3 beginPoint = linePoint[_lengthOfLineRenderer - 1].pos;
                for (int i = 1; i <= repeatNumber; i++)
                {
                    LineCollisionPoint collisionPointInterpolate = new LineCollisionPoint();
                    collisionPointInterpolate.pos = beginPoint + dir * i;
                    this._CreateCollisionPoin(collisionPointInterpolate.pos);
                    linePointCollision.Add(collisionPointInterpolate);
                    _lengthOfLineRenderer++;
                    linePoint.Add(collisionPointInterpolate);
                    lineRenderer.SetVertexCount(_lengthOfLineRenderer);
                    lineRenderer.SetPosition(_lengthOfLineRenderer - 1, collisionPointInterpolate.pos);
                }

                // The last step lands on the mouse point, so the append below is skipped to avoid
                // a duplicate vertex.
                _isInterpolate = true;
                _actualDistance = 0;
            }

        }
        else
        {
            // The first point of a stroke always gets a collider.
            this._CreateCollisionPoin(pointActual);
            linePointCollision.Add(collisionPointInstance);
        }
        if (!_isInterpolate)
        {
            _lengthOfLineRenderer++;
            linePoint.Add(collisionPointInstance);
            lineRenderer.SetVertexCount(_lengthOfLineRenderer);
            lineRenderer.SetPosition(_lengthOfLineRenderer - 1, pointActual);
        }
        return pointActual;
    }

    public virtual void CreatePoint(Vector3 mousePoint)
    {
    }

    public virtual void CreatPoint(Vector2 mousePoint)
    {
    }
    public virtual void CreateCollisionPoint()
    {
        
    }
    public virtual void DestroyLine()
    {
     }


    public virtual void SetColor(Color color1, Color color2)
    {
        
        // Sets the start and end colours of the renderer's gradient.
        lineRenderer.SetColors(color1, color2);
    }
    public virtual void DestroyInstant(GameObject particle, Color color, bool isMesh = true)
    {
        // With nothing drawn, only the state is reset.
        if (linePoint.Count == 0)
        {
            _ResetData();
            return;
        }
        DestroyCollisionPoint();
        // The line mesh is put on the particle object and its children before cloning, so the
        // clone emits that shape; the colour animation needs at least three entries, entries 0 and
        // 2 take the colour, and the tint is a third of it.
        if (isMesh)
        {
            Mesh mesh;
            _CreatingMesh(out mesh);
            particle.GetComponent<MeshFilter>().mesh = mesh;
            foreach (Transform child in particle.gameObject.transform)
            {
                child.gameObject.GetComponent<MeshFilter>().mesh = mesh;
            }
            GameObject t = Instantiate(particle) as GameObject;
            ParticleAnimator pa = t.GetComponent<ParticleAnimator>();
            Color[] colors = pa.colorAnimation;
            colors[0] = color;
            colors[2] = color;
            pa.colorAnimation = colors;
            t.renderer.material.SetColor("_TintColor", color / 3);
        }
        _ResetData();
    }
    /// <summary>
    /// Animation when linePoints destroying
    /// </summary>
    public virtual void DestroyAnimationLine(bool canDestroy, int count)
    {
        _destroyElementCount = count;
        _manaColor = LineManager.Color1;
        DestroyAnimationLine(canDestroy);
    }
    public virtual void DestroyAnimationLine(bool canDestroy)
    {
        // Starts Update's stepwise removal; colliders are removed at once and mana counters start
        // from zero.
        _isDestroyLine = true;
        _canDestroy = canDestroy;
        DestroyCollisionPoint();
        _manaMultiplay = 0;
        _totalManaPoint = 0;
        // The renderer receives the points in reverse, so lowering its vertex count in Update
        // trims the line's start.
        List<LineCollisionPoint> tempList = new List<LineCollisionPoint>(linePoint);
        tempList.Reverse();
        _lengthOfLineRenderer = tempList.Count;
        lineRenderer.SetVertexCount(_lengthOfLineRenderer);
        for (int i = 0; i < _lengthOfLineRenderer; i++)
        {
            lineRenderer.SetPosition(i, tempList[i].pos);
        }
        _TimeToDestroy = 2f / _lengthOfLineRenderer;
        tempList.Clear();
    }
    /// <summary>
    /// Cleared colliders points
    /// </summary>
    public void DestroyCollisionPoint()
    {
        // Unity destroys these objects at the end of the frame, so the children remain until then.
        foreach (Transform go in Colliders.transform)
        {
            Destroy(go.gameObject);
        }
    }

    private Vector3 GetActualPoint()
    {
        // The screen point is placed at a depth of minus the camera's z, then expressed in g's
        // local space.
        return g.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z * -1f)));
    }



    private void _CreateCollisionPoin(Vector3 pos)
    {
        // Named after the vertex count before the caller increments it; the radius-10 sphere sits
        // at pos, under Colliders when that is set.
        GameObject go = new GameObject("Collider" + _lengthOfLineRenderer.ToString());
        SphereCollider collider = go.AddComponent("SphereCollider") as SphereCollider;
        collider.radius = 10f;
        collider.transform.position = pos;

        if (Colliders != null)
        {
            go.transform.parent = Colliders.transform;
        }
        // Zeroing here makes CreatePoint measure spacing from the latest collider.
        _actualDistance = 0;
    }

    private void _ResetData()
    {
        // Returns to the idle state and empties both point lists and the renderer; _prevDirection
        // and _destroyElementCount are kept.
        _isDestroyLine = false;
        _isActiveLine = false;
        _canDestroy = false;
        _lastMana = false;
        _isElementManaCreate = false;
        _lastManaCount = 0;
        _lengthOfLineRenderer = 0;
        _totalManaPoint = 0;
        _manaMultiplay = 0;
        _totalLenghtOfLine = 0;
        _TimeToDestroy = 0.2f;
        _actualManaAdd = 0;
        lineRenderer.SetVertexCount(_lengthOfLineRenderer);
        linePoint.Clear();
        linePointCollision.Clear();

    }

    private void _CreatingMesh(out Mesh mesh)
    {
        int number = linePoint.Count;
        // Each of the N-1 segments gets a quad of 4 vertices and 4 triangles (12 indices); with
        // one point the arrays are empty.
        Vector3[] vertex = new Vector3[(number - 1) * 4];
        int[] indecies = new int[(number - 1) * 12];
        int lastEndIndex = 0;
        for (int i = 0; i < number - 1; i++)
        {
            Vector3[] quad = _MakeQuad(linePoint[i].pos,linePoint[i + 1].pos, 15f);
            vertex[i * 4] = quad[0];
            vertex[i * 4 + 1] = quad[1];
            vertex[i * 4 + 2] = quad[2];
            vertex[i * 4 + 3] = quad[3];
            lastEndIndex = i * 4 + 3;
            // The first two triangles cover the quad in one winding and the last two cover it
            // again in the opposite winding, so it shows from both sides.
            indecies[i * 12] = lastEndIndex - 3;
            indecies[i * 12 + 1] = lastEndIndex - 2;
            indecies[i * 12 + 2] = lastEndIndex - 1;
            indecies[i * 12 + 3] = lastEndIndex - 1;
            indecies[i * 12 + 4] = lastEndIndex - 2;
            indecies[i * 12 + 5] = lastEndIndex;
            indecies[i * 12 + 6] = lastEndIndex - 3;
            indecies[i * 12 + 7] = lastEndIndex - 1;
            indecies[i * 12 + 8] = lastEndIndex;
            indecies[i * 12 + 9] = lastEndIndex - 3;
            indecies[i * 12 + 10] = lastEndIndex;
            indecies[i * 12 + 11] = lastEndIndex - 2;
        }
        mesh = new Mesh();
        mesh.name = "LineMesh";
        mesh.vertices = vertex;
        mesh.triangles = indecies;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
    }
    private Vector3[] _MakeQuad(Vector3 s, Vector3 e, float w)
    {
        w = w / 2;
        Vector3[] ver = new Vector3[4];
        // The offset is perpendicular to both the OT.view.camera forward axis and the segment;
        // corners sit half the width either side of s and e, stored in this object's local space,
        // and a zero-length segment gives a flat quad.
        Vector3 forward = Vector3.Cross(OT.view.camera.transform.forward, e - s);
        forward.Normalize();
        ver[0] = this.transform.InverseTransformPoint(s + forward * w);
        ver[1] = this.transform.InverseTransformPoint(s + forward * -w);
        ver[2] = this.transform.InverseTransformPoint(e + forward * w);
        ver[3] = this.transform.InverseTransformPoint(e + forward * -w);
        return ver;
    }
}
