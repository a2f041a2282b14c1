/*
 * Builds and queries the battle grid of a scene. Load walks numbered scene groups and turns each
 * group's named child nodes into BattlefieldGrid slots inside a BattlefieldCell. It also collects
 * the scene materials that can be tinted. Each cell holds 18 grids as two 3x3 halves, and index i
 * in one half faces index i ± 9 in the other. Only slots 0–5, the first two rows of the first
 * half, are placeable. Load fills every slot of a cell before a second pass links mirrored grids
 * and builds bounds, because grid bounds feed the cell bound. Lookups, ray and point picking and
 * the Show methods then work on cellList by list index until Unload clears it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// One slot of a cell. Load sets its position and effects from scene nodes, and the slot stays a
/// dummy, ignored by ray and 2D picking, unless both its normal and highlight nodes were found.
/// </summary>
class BattlefieldGrid
{
    /// <summary>
    /// Effect wrappers for the idx_normal_, idx_highlight_ and idx_inbattle_ nodes. Each stays null
    /// when Load finds no matching node.
    /// </summary>
    public GridEffect normalGrid = null;
    public GridEffect highLightGrid = null;
    public GridEffect inBattleGrid = null;

    /// <summary>
    /// The defaults describe an empty dummy slot: origin position, facing +X, not placeable and
    /// with no nodes.
    /// </summary>
    public BattlefieldGrid()
    {
        idx = 0;
        placeable = false;
        normalObj = null;
        highLightObj = null;
        inBattleObj = null;
        normalGrid = null;
        highLightGrid = null;
        inBattleGrid = null;
        pos = Vector3.zero;
        dir = Vector3.right;
        atkPos = Vector3.right;
        isDummy = true;
    }

    /// <summary>
    /// Position of this grid in its cell's 18-slot list, equal to the numeric suffix of its node
    /// names.
    /// </summary>
    public int idx    { get; set; }
    public bool placeable  { get; set; }
    /// <summary>
    /// These are the scene nodes. The Show methods test them for null before using the matching
    /// GridEffect, which Load assigns at the same time.
    /// </summary>
    public GameObject normalObj  { get; set; }
    public GameObject highLightObj  { get; set; }
    public GameObject inBattleObj  { get; set; }
    public Vector3 pos  { get; set; }
    /// <summary>
    /// Load sets dir to the unit vector from this grid toward its mirrored grid, and sets atkPos
    /// one GRID_SIZE.x step along dir.
    /// </summary>
    public Vector3 dir  { get; set; }
    public Vector3 atkPos  { get; set; }
    public bool isDummy  { get; set; }

    /// <summary>
    /// Both bounds keep their default value until BuildBound runs, and Load calls it only after pos
    /// is final.
    /// </summary>
    public Bounds bound3D { get;  private set; }
    public Bounds2 bound2D { get;  private set; }

    /// <summary>
    /// The 3D box is smaller than a grid (1 x 1.2 x 0.8 with GRID_SIZE 2) and is raised by half its
    /// height so that its base sits at pos.y. For example, pos (4,0,6) gives center (4,0.6,6). The
    /// 2D bound is built from pos projected onto XZ and the full x/z grid size.
    /// </summary>
    public void BuildBound()
    {
        // 3D
        Vector3 size = new Vector3(Battlefield.GRID_SIZE.x * 0.5f, Battlefield.GRID_SIZE.y * 0.6f, Battlefield.GRID_SIZE.z * 0.4f);
        bound3D = new Bounds(new Vector3(pos.x, pos.y + size.y * 0.5f, pos.z), size);
        // 2D
        bound2D = new Bounds2(new Vector2(pos.x, pos.z), new Vector2(Battlefield.GRID_SIZE.x, Battlefield.GRID_SIZE.z));
    }
    /// <summary>
    /// Dummy grids never report a hit and set dist to 0. Otherwise dist is the distance along the
    /// ray that Bounds.IntersectRay reports.
    /// </summary>
    public bool Intersect(Ray ray, out float dist)
    {
        if (isDummy)
        {
            dist = 0f;
            return false;
        }

        if (bound3D.IntersectRay(ray, out dist))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Dummies never contain a point. bound2D was built from (pos.x, pos.z), so callers must pass a
    /// world (x, z) pair as the point.
    /// </summary>
    public bool Contain2D(Vector2 point)
    {
        if (isDummy)
        {
            return false;
        }

        if (bound2D.Contains(point))
        {
            return true;
        }
        return false;
    }

    // 网格特效
    public class GridEffect
    {
        /// <summary>
        /// Play and Stop loop only over the arrays that are set. grid must be set before Play,
        /// which activates it before anything else.
        /// </summary>
        public GameObject grid = null;
        public ParticleSystem[] particle = null;
        public MeshRenderer[] render = null;
        public Animation[] anim = null;

        public GridEffect()
        {
            
        }

        public void Play()
        {
            grid.SetActive(true);
            if (particle != null)
            {
                foreach (ParticleSystem ps in particle)
                {
                    ps.Play();
                }
            }
            if (render != null)
            {
                foreach (MeshRenderer mr in render)
                {
                    mr.enabled = true;
                }
            }
            if (anim != null)
            {
                foreach (Animation an in anim)
                {
                    an.Play();
                }
            }
        }
        /// <summary>
        /// Stop leaves the node active and only halts particles and animations and hides renderers.
        /// Load uses SetActive separately to decide which nodes can show at all.
        /// </summary>
        public void Stop()
        {
            if (particle != null)
            {
                foreach (ParticleSystem ps in particle)
                {
                    ps.Stop();
                }
            }
            if (render != null)
            {
                foreach (MeshRenderer mr in render)
                {
                    mr.enabled = false;
                }
            }
            if (anim != null)
            {
                foreach (Animation an in anim)
                {
                    an.Stop();
                }
            }
        }
    }
}

/// <summary>
/// Holds one scene group's 18 grids and a single bound around its placeable ones, which
/// GetCellByRayIntersect tests.
/// </summary>
class BattlefieldCell
{
    public BattlefieldCell()
    {
        gridList = new List<BattlefieldGrid>(Battlefield.GRID_COUNT_PER_CELL);
    }

    public Bounds bound3D { get; private set; }

    public List<BattlefieldGrid> gridList { get; private set; }

    /// <summary>
    /// Merges the 3D bounds of non-dummy placeable grids. A zero size marks the bound as not
    /// started, so the first qualifying grid seeds it, and with none qualifying bound3D stays
    /// default. The grids need their placeable flag and bounds already set, which Load does before
    /// calling this.
    /// </summary>
    public void BuildBound()
    {
        foreach (BattlefieldGrid grid in gridList)
        {
            if (grid.isDummy)
            {
                continue;
            }
            if (!grid.placeable)
            {
                continue;
            }
            if (bound3D.size == Vector3.zero)
            {
                bound3D = new Bounds(grid.bound3D.center, grid.bound3D.size);
            }
            else
            {
                // Bounds is a struct, so it is copied, grown and assigned back. Calling
                // Encapsulate on the property directly would change only a temporary copy.
                Bounds bounds = bound3D;
                bounds.Encapsulate(grid.bound3D);
                bound3D = bounds;
            }
        }
    }
    /// <summary>
    /// Only the merged bound is tested, so a ray that hits just non-placeable grids misses the
    /// cell.
    /// </summary>
    public bool Intersect(Ray ray, out float dist)
    {
        if (bound3D.IntersectRay(ray, out dist))
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Owns the cells of the loaded scene and answers index, picking and display queries. Every cell
/// index here is a position in cellList.
/// </summary>
class Battlefield
{
    /// <summary>
    /// Grid spacing. BuildBound sizes the bounds from it, and Load uses GRID_SIZE.x as the attack
    /// step.
    /// </summary>
    public static Vector3 GRID_SIZE     = new Vector3(2, 2, 2);
	public static Vector3 GRID_NORMAL   = new Vector3(0, 1, 0);
    /// <summary>
    /// A cell is two halves of GRID_COUNT_PER_CELL / 2 = 9 grids. Each half is a 3x3 laid out row
    /// by row, with row = i / 3 and column = i % 3 within the half. GRID_COUNT_PER_SIDE = 6 covers
    /// the first two rows of a half.
    /// </summary>
    public static int GRID_COUNT_PER_CELL   = 18;
    public static int GRID_COUNT_PER_LINE   = 3;
    public static int GRID_COUNT_PER_SIDE   = 6;
    /// <summary>
    /// Load probes the group numbers 0 to CELL_MAX_COUNT - 1.
    /// </summary>
    public static int CELL_MAX_COUNT = 10;

    public List<BattlefieldCell> cellList { get; private set; }

    /// <summary>
    /// Scene materials whose shader is one of those listed in Load. SetTintColor writes to all of
    /// them.
    /// </summary>
    public List<Material> mtrlList { get; private set; }

    public Battlefield()
    {
        cellList = new List<BattlefieldCell>(CELL_MAX_COUNT);
        mtrlList = new List<Material>(256);
    }

    /// <summary>
    /// Rebuilds everything from the current scene, and first drops the cells and materials of a
    /// previous Load.
    /// </summary>
    public void Load()
    {
        cellList.Clear();
        mtrlList.Clear();

        for (int cellIdx = 0; cellIdx < CELL_MAX_COUNT; ++cellIdx)
        {
            string path = "idx_group/idx_group_" + cellIdx;
            GameObject gridGroup = SceneMngr.GetInstance().FindSceneObj(path);
            if (gridGroup != null)
            {
                BattlefieldCell cell = new BattlefieldCell();
                // Only groups found are added, so a list index equals the group number only while
                // every lower-numbered group exists. The second pass below indexes the list by
                // the cell's list index.
                cellList.Add(cell);
                // This overload returns the group itself and all its active descendants at any
                // depth, so nodes are matched by name anywhere below the group and inactive ones
                // are not found. With duplicate names the first one in the array wins.
                Transform[] transArr = gridGroup.GetComponentsInChildren<Transform>();
                for (int gridIdx = 0; gridIdx < GRID_COUNT_PER_CELL; ++gridIdx)
                {
                    BattlefieldGrid grid = null;
                    string nodeName = "idx_normal_" + gridIdx;
                    foreach (Transform trans in transArr)
                    {
                        if (trans.name == nodeName)
                        {
                            grid = new BattlefieldGrid();
                            grid.idx = gridIdx;
                            grid.pos = trans.position;
                            grid.normalObj = trans.gameObject;
                            grid.normalGrid = new BattlefieldGrid.GridEffect();
                            grid.normalGrid.grid = trans.gameObject;
                            grid.normalGrid.particle = trans.GetComponentsInChildren<ParticleSystem>();
                            grid.normalGrid.render = trans.GetComponentsInChildren<MeshRenderer>();
                            grid.normalGrid.anim = trans.GetComponentsInChildren<Animation>();
                            // Normal effects start stopped, and ShowIdx plays them on demand.
                            grid.normalGrid.Stop();
                            break;
                        }
                    }
                    if (grid == null)
                    {
						Debug.LogError("battlefield grid: " + cellIdx + "." + gridIdx + " is not found.");
						// The slot keeps its constructor defaults, which include a zero position.
						grid = new BattlefieldGrid();
						grid.idx = gridIdx;
                    }
                    // A missing node still adds its grid, without a node (a dummy), so the list
                    // keeps 18 slots and indices keep their layout.
                    cell.gridList.Add(grid);
                }

                // The cell was appended above, so its list index is Count - 1. GetMirroredGrid and
                // CheckGridIdx take list indices, so the group number cellIdx must not be passed
                // to them.
                int listIdx = cellList.Count - 1;
                // This second pass runs only after all 18 slots exist, because GetMirroredGrid for
                // slots 0–8 reads slots 9–17.
                for (int gridIdx = 0; gridIdx < cell.gridList.Count; ++gridIdx)
                {
					// The result is ignored here, so the call only logs when a slot is absent.
					CheckGridIdx(listIdx, gridIdx);

                    BattlefieldGrid grid = cell.gridList[gridIdx];
                    // Only slots 0–5 are placeable, so their mirrors 9–14 are not.
                    if (gridIdx < GRID_COUNT_PER_SIDE)
                    {
						grid.placeable = true;
                    }
                    else
                    {
						grid.placeable = false;
                    }

                    // For example, pos (0,0,0) with its mirror at (6,0,0) gives dir (1,0,0) and
                    // atkPos (2,0,0). If both grids share a position, such as two absent nodes at
                    // the origin, normalized yields the zero vector and atkPos equals pos.
                    BattlefieldGrid mirroredGrid = GetMirroredGrid(listIdx, gridIdx);
                    grid.dir = (mirroredGrid.pos - grid.pos).normalized;
                    grid.atkPos = grid.pos + grid.dir * GRID_SIZE.x;

                    string nodeName = "idx_highlight_" + gridIdx;
                    foreach (Transform trans in transArr)
                    {
                        if (trans.name == nodeName)
                        {
                            grid.highLightObj = trans.gameObject;
                            grid.highLightGrid = new BattlefieldGrid.GridEffect();
                            grid.highLightGrid.grid = trans.gameObject;
                            grid.highLightGrid.particle = trans.GetComponentsInChildren<ParticleSystem>();
                            grid.highLightGrid.render = trans.GetComponentsInChildren<MeshRenderer>();
                            grid.highLightGrid.anim = trans.GetComponentsInChildren<Animation>();
                            grid.highLightGrid.Stop();
                            // A highlight node stays active only where its index within its half
                            // is below 6, that is slots 0–5 and 9–14. Slots 6–8 and 15–17 are
                            // deactivated, and the Show methods skip the same slots.
                            if (gridIdx % (GRID_COUNT_PER_CELL / 2) < GRID_COUNT_PER_SIDE)
                            {
                                grid.highLightObj.SetActive(true);
                            }
                            else
                            {
                                grid.highLightObj.SetActive(false);
                            }

                            break;
                        }
                    }

                    // In-battle nodes follow the same lookup, stop and activation rule as the
                    // highlight nodes.
                    nodeName = "idx_inbattle_" + gridIdx;
                    foreach (Transform trans in transArr)
                    {
                        if (trans.name == nodeName)
                        {
                            grid.inBattleObj = trans.gameObject;
                            grid.inBattleGrid = new BattlefieldGrid.GridEffect();
                            grid.inBattleGrid.grid = trans.gameObject;
                            grid.inBattleGrid.particle = trans.GetComponentsInChildren<ParticleSystem>();
                            grid.inBattleGrid.render = trans.GetComponentsInChildren<MeshRenderer>();
                            grid.inBattleGrid.anim = trans.GetComponentsInChildren<Animation>();
                            grid.inBattleGrid.Stop();
                            if (gridIdx % (GRID_COUNT_PER_CELL / 2) < GRID_COUNT_PER_SIDE)
                            {
                                grid.inBattleObj.SetActive(true);
                            }
                            else
                            {
                                grid.inBattleObj.SetActive(false);
                            }

                            break;
                        }
                    }

                    // A grid becomes usable only when it has both normal and highlight nodes, and
                    // the in-battle node is optional. Dummies still get bounds below, but
                    // Intersect and Contain2D ignore them.
                    if (grid.normalGrid != null && grid.highLightGrid != null)
                    {
                        grid.isDummy = false;
                    }
                    else
                    {
                        grid.isDummy = true;
                    }

                    grid.BuildBound();
                }

                // This runs after every grid in the cell has its placeable flag and bounds.
                cell.BuildBound();
            }
        }

        // 获取场景中的所有可表演Shader材质
        GameObject sceneGroup = SceneMngr.GetInstance().FindSceneObj("scene_group");
        // Without scene_group, no materials are collected and rimColor keeps its previous value.
        if (sceneGroup != null)
        {
            // Only active renderers are returned. Renderer.materials gives each renderer its own
            // material instances, so later tinting applies per renderer and not to shared material
            // assets.
            Renderer[] renders = sceneGroup.GetComponentsInChildren<Renderer>();
            foreach (Renderer render in renders)
            {
                foreach (Material mtrl in render.materials)
                {
                    if (mtrl == null
                        || mtrl.shader == null)
                    {
                        continue;
                    }
                    // Only these six shader names are tinted. Other materials, and entries with no
                    // material or no shader, are skipped.
                    if (mtrl.shader.name != "Custom/lightmap"
                        && mtrl.shader.name != "Custom/lightmap_cutout"
                        && mtrl.shader.name != "Custom/lightmap_outline"
                        && mtrl.shader.name != "Custom/lightmap_self_illumin"
                        && mtrl.shader.name != "Custom/character_simple"
                        && mtrl.shader.name != "Custom/character_complex")
                    {
                        continue;
                    }
                    mtrlList.Add(mtrl);
                }
            }

            SceneAnim sceneAnim = sceneGroup.GetComponent<SceneAnim>();
            if (sceneAnim != null)
            {
                // rimColor is taken from the SceneAnim component when there is one, and is
                // otherwise left unchanged.
                rimColor = sceneAnim.rimColor;
            }
        }
    }

    /// <summary>
    /// Drops the references only. The scene objects and their effects are left as they are.
    /// </summary>
    public void Unload()
    {
        cellList.Clear();
        mtrlList.Clear();
    }

    /// <summary>
    /// Sets the shader property named tintColor on every collected material. With an empty list,
    /// before Load or after Unload, it does nothing.
    /// </summary>
    public void SetTintColor(Color color)
    {
        foreach (Material mtrl in mtrlList)
        {
            mtrl.SetColor("tintColor", color);
        }
    }

    #region 获取相关

    /// <summary>
    /// Returns the cell's own list, not a copy, so changes made by a caller alter the cell. Returns
    /// null and logs an error for an invalid index.
    /// </summary>
    public List<BattlefieldGrid> GetCellGrid(int cellIdx)
    {
        if (!CheckCellIdx(cellIdx))
        {
            return null;
        }
        return cellList[cellIdx].gridList;
    }

    /// <summary>
    /// Returns the middle of whichever half gridIdx is in: slot 4 for indices 0–8 and slot 13 for
    /// 9–17, so gridIdx 16 gives 13. This and the other lookup helpers check indices only against
    /// the list length, rely on Load's 18-slot layout, and may return dummy grids.
    /// </summary>
    public BattlefieldGrid GetCentralGrid(int cellIdx, int gridIdx)
    {
        if (!CheckGridIdx(cellIdx, gridIdx))
        {
            return null;
        }

        BattlefieldCell cell = cellList[cellIdx];
        int halfCount = GRID_COUNT_PER_CELL / 2;
        if (gridIdx < halfCount)
        {
            gridIdx = halfCount / 2;
        }
        else
        {
            gridIdx = halfCount + halfCount / 2;
        }
        return cell.gridList[gridIdx];
    }
	
	/// <summary>
	/// Returns the same column in the middle row of the same half, at 3 + column. For example, 7
	/// (row 2, column 1) gives 4, and 15, column 0 of the second half, gives 3 + 9 = 12.
	/// </summary>
	public BattlefieldGrid GetColCentralGrid(int cellIdx, int gridIdx)
	{
		if (!CheckGridIdx(cellIdx, gridIdx))
		{
			return null;
		}
		
		BattlefieldCell cell = cellList[cellIdx];
		int halfCount = GRID_COUNT_PER_CELL / 2;
		if (gridIdx < halfCount)
		{
			int curCol = gridIdx % GRID_COUNT_PER_LINE;
			gridIdx = ((GRID_COUNT_PER_LINE - 1) / 2) * GRID_COUNT_PER_LINE + curCol;
            return cell.gridList[gridIdx];
		}
		int tmpCol = (gridIdx - halfCount) % GRID_COUNT_PER_LINE;
		gridIdx = ((GRID_COUNT_PER_LINE - 1) / 2) * GRID_COUNT_PER_LINE + tmpCol;
        return cell.gridList[gridIdx + halfCount];
	}

    /// <summary>
    /// Returns the same column in the first row of the same half. For example, 8 gives 2, and 17,
    /// column 2 of the second half, gives 2 + 9 = 11.
    /// </summary>
    public BattlefieldGrid GetColBeginGrid(int cellIdx, int gridIdx)
    {
        if (!CheckGridIdx(cellIdx, gridIdx))
        {
            return null;
        }
		
		BattlefieldCell cell = cellList[cellIdx];
		int halfCount = GRID_COUNT_PER_CELL / 2;
		if (gridIdx < halfCount)
		{
            int curCol = gridIdx % GRID_COUNT_PER_LINE;
            gridIdx = curCol;
            return cell.gridList[gridIdx];
        }
        int tmpCol = (gridIdx - halfCount) % GRID_COUNT_PER_LINE;
        gridIdx = tmpCol;
        return cell.gridList[gridIdx + halfCount];
    }

    /// <summary>
    /// Returns the same column in the last row, at 6 + column within the half. For example, 1 gives
    /// 7, and 10 gives 7 + 9 = 16.
    /// </summary>
    public BattlefieldGrid GetColEndGrid(int cellIdx, int gridIdx)
    {
        if (!CheckGridIdx(cellIdx, gridIdx))
        {
            return null;
        }
		
		BattlefieldCell cell = cellList[cellIdx];
		int halfCount = GRID_COUNT_PER_CELL / 2;
		if (gridIdx < halfCount)
		{
            int curCol = gridIdx % GRID_COUNT_PER_LINE;
            gridIdx = (GRID_COUNT_PER_LINE - 1) * GRID_COUNT_PER_LINE + curCol;
            return cell.gridList[gridIdx];
        }
        int tmpCol = (gridIdx - halfCount) % GRID_COUNT_PER_LINE;
        gridIdx = (GRID_COUNT_PER_LINE - 1) * GRID_COUNT_PER_LINE + tmpCol;
        return cell.gridList[gridIdx + halfCount];
    }

    /// <summary>
    /// Returns the same row in the middle column, at row * 3 + 1 within the half. For example, 5
    /// (row 1) gives 4, and 15 (row 2 of the second half) gives 7 + 9 = 16.
    /// </summary>
    public BattlefieldGrid GetRowCentralGrid(int cellIdx, int gridIdx)
    {
        if (!CheckGridIdx(cellIdx, gridIdx))
        {
            return null;
        }

        BattlefieldCell cell = cellList[cellIdx];
        int halfCount = GRID_COUNT_PER_CELL / 2;
        if (gridIdx < halfCount)
        {
            int curRow = gridIdx / GRID_COUNT_PER_LINE;
            gridIdx = curRow * GRID_COUNT_PER_LINE + (GRID_COUNT_PER_LINE - 1) / 2;
            return cell.gridList[gridIdx];
        }
        int tmpRow = (gridIdx - halfCount) / GRID_COUNT_PER_LINE;
        gridIdx = tmpRow * GRID_COUNT_PER_LINE + (GRID_COUNT_PER_LINE - 1) / 2;
        return cell.gridList[gridIdx + halfCount];
    }

    /// <summary>
    /// Returns the first column of the same row, at row * 3 within the half. For example, 14 (row 1
    /// of the second half) gives 3 + 9 = 12.
    /// </summary>
    public BattlefieldGrid GetRowBeginGrid(int cellIdx, int gridIdx)
    {
        if (!CheckGridIdx(cellIdx, gridIdx))
        {
            return null;
        }

        BattlefieldCell cell = cellList[cellIdx];
        int halfCount = GRID_COUNT_PER_CELL / 2;
        if (gridIdx < halfCount)
        {
            int curRow = gridIdx / GRID_COUNT_PER_LINE;
            gridIdx = curRow * GRID_COUNT_PER_LINE;
            return cell.gridList[gridIdx];
        }
        int tmpRow = (gridIdx - halfCount) / GRID_COUNT_PER_LINE;
        gridIdx = tmpRow * GRID_COUNT_PER_LINE;
        return cell.gridList[gridIdx + halfCount];
    }

    /// <summary>
    /// Returns the last column of the same row, at row * 3 + 2 within the half. For example, 9 (row
    /// 0 of the second half) gives 2 + 9 = 11.
    /// </summary>
    public BattlefieldGrid GetRowEndGrid(int cellIdx, int gridIdx)
    {
        if (!CheckGridIdx(cellIdx, gridIdx))
        {
            return null;
        }

        BattlefieldCell cell = cellList[cellIdx];
        int halfCount = GRID_COUNT_PER_CELL / 2;
        if (gridIdx < halfCount)
        {
            int curRow = gridIdx / GRID_COUNT_PER_LINE;
            gridIdx = curRow * GRID_COUNT_PER_LINE + (GRID_COUNT_PER_LINE - 1);
            return cell.gridList[gridIdx];
        }
        int tmpRow = (gridIdx - halfCount) / GRID_COUNT_PER_LINE;
        gridIdx = tmpRow * GRID_COUNT_PER_LINE + (GRID_COUNT_PER_LINE - 1);
        return cell.gridList[gridIdx + halfCount];
    }

    /// <summary>
    /// Pairs each slot with the slot at the same position in the other half, so 4 and 13 map to
    /// each other. Load uses this to aim each grid's dir.
    /// </summary>
    public BattlefieldGrid GetMirroredGrid(int cellIdx, int gridIdx)
    {
        if (!CheckGridIdx(cellIdx, gridIdx))
        {
            return null;
        }

        BattlefieldCell cell = cellList[cellIdx];
        int halfCount = GRID_COUNT_PER_CELL / 2;
        if (gridIdx < halfCount)
        {
            gridIdx += halfCount;
        }
        else 
        {
            gridIdx -= halfCount;
        }
        return cell.gridList[gridIdx];
    }

    /// <summary>
    /// Takes the same gridIdx in the cell step positions away in cellList, so list index 2 with
    /// step -1 reads index 1. Out-of-range indices return null without logging, unlike the checked
    /// helpers.
    /// </summary>
    public BattlefieldGrid GetNextBattleGrid(int cellIdx, int gridIdx, int step)
    {
        cellIdx = cellIdx + step;
        if (cellIdx < 0 || cellIdx >= cellList.Count || cellList[cellIdx] == null)
        {
            return null;
        }

        BattlefieldCell cell = cellList[cellIdx];
        if (gridIdx < 0 || gridIdx >= cell.gridList.Count)
        {
            return null;
        }

        return cell.gridList[gridIdx];
    }

    /// <summary>
    /// Returns the nearest non-dummy grid the ray hits, placeable or not, and sets dist to its
    /// distance. dist stays float.MaxValue when nothing is hit or the cell index is invalid. With
    /// equal distances the earlier slot wins, because the comparison is strict.
    /// </summary>
    public BattlefieldGrid GetGridByRayIntersect(int cellIdx, Ray ray, out float dist)
    {
        dist = float.MaxValue;

        if (!CheckCellIdx(cellIdx))
        {
            return null;
        }

        BattlefieldCell cell = cellList[cellIdx];
        BattlefieldGrid outputGrid = null;
        foreach (BattlefieldGrid grid in cell.gridList)
        {
            float tmpDist;
            if (grid.Intersect(ray, out tmpDist))
            {
                if(tmpDist < dist)
                {
                    dist = tmpDist;
                    outputGrid = grid;
                }
            }
        }
        return outputGrid;
    }

    /// <summary>
    /// Returns the first non-dummy grid, in slot order, whose XZ footprint contains the point.
    /// Returns null when none does or the cell index is invalid.
    /// </summary>
    public BattlefieldGrid GetGridByContain2D(int cellIdx, Vector2 point)
    {
        if (!CheckCellIdx(cellIdx))
        {
            return null;
        }

        BattlefieldCell cell = cellList[cellIdx];
        foreach (BattlefieldGrid grid in cell.gridList)
        {
            if (grid.Contain2D(point))
            {
                return grid;
            }
        }
        return null;
    }

    /// <summary>
    /// Works like GetGridByRayIntersect but over the merged cell bounds, and checks no index.
    /// Returns null, with dist left at float.MaxValue, when no cell bound is hit.
    /// </summary>
    public BattlefieldCell GetCellByRayIntersect(Ray ray, out float dist)
    {
        BattlefieldCell outputCell = null;
        dist = float.MaxValue;
        foreach (BattlefieldCell cell in cellList)
        {
            float tmpDist;
            if (cell.Intersect(ray, out tmpDist))
            {
                if(tmpDist < dist)
                {
                    dist = tmpDist;
                    outputCell = cell;
                }
            }
        }
        return outputCell;
    }

    #endregion

    #region 显示相关

    /// <summary>
    /// Affects only slots 0–5, the placeable ones, in every cell.
    /// </summary>
    public void ShowIdx(bool show)
    {
        foreach (BattlefieldCell cell in cellList)
        {
            for (int gridIdx = 0; gridIdx < cell.gridList.Count; ++gridIdx)
            {
                if (gridIdx >= GRID_COUNT_PER_SIDE)
                {
                    continue;
                }
                if (cell.gridList[gridIdx].normalObj == null)
                {
                    continue;
                }
                if (show)
                {
                    cell.gridList[gridIdx].normalGrid.Play();
                }
                else
                {
                    cell.gridList[gridIdx].normalGrid.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Covers slots 0–5 and 9–14, the same slots whose highlight nodes Load left active.
    /// </summary>
    public void ShowHighLight(bool show)
    {
        foreach (BattlefieldCell cell in cellList)
        {
            for (int gridIdx = 0; gridIdx < cell.gridList.Count; ++gridIdx)
            {
                if (gridIdx % (GRID_COUNT_PER_CELL / 2) >= GRID_COUNT_PER_SIDE)
                {
                    continue;
                }
                if (cell.gridList[gridIdx].highLightObj == null)
                {
                    continue;
                }
                if (show)
                {
                    cell.gridList[gridIdx].highLightGrid.Play();
                }
                else
                {
                    cell.gridList[gridIdx].highLightGrid.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Same as ShowIdx(bool) for one cell, with the cell index checked and an error logged when it
    /// is invalid.
    /// </summary>
    public void ShowIdx(int cellIdx, bool show)
    {
        if (!CheckCellIdx(cellIdx))
        {
            return;
        }

        BattlefieldCell cell = cellList[cellIdx];
        for (int gridIdx = 0; gridIdx < cell.gridList.Count; ++gridIdx)
        {
            if (gridIdx >= GRID_COUNT_PER_SIDE)
            {
                continue;
            }
            if (cell.gridList[gridIdx].normalObj == null)
            {
                continue;
            }
            if (show)
            {
                cell.gridList[gridIdx].normalGrid.Play();
            }
            else
            {
                cell.gridList[gridIdx].normalGrid.Stop();
            }
        }
    }

    /// <summary>
    /// Same as ShowHighLight(bool) for one cell, with the cell index checked first.
    /// </summary>
    public void ShowHighLight(int cellIdx, bool show)
    {
        if (!CheckCellIdx(cellIdx))
        {
            return;
        }

        BattlefieldCell cell = cellList[cellIdx];
        for (int gridIdx = 0; gridIdx < cell.gridList.Count; ++gridIdx)
        {
            if (gridIdx % (GRID_COUNT_PER_CELL / 2) >= GRID_COUNT_PER_SIDE)
            {
                continue;
            }
            if (cell.gridList[gridIdx].highLightObj == null)
            {
                continue;
            }
            if (show)
            {
                cell.gridList[gridIdx].highLightGrid.Play();
            }
            else
            {
                cell.gridList[gridIdx].highLightGrid.Stop();
            }
        }
    }

    /// <summary>
    /// The value passed to each timer's Start in the ShowInBattle overloads. The timer callbacks
    /// stop the in-battle effects again.
    /// </summary>
    public float inBattleFadeOutTime = 0.5f;
    /// <summary>
    /// Plays or stops the in-battle effects on slots 0–5 and 9–14 of every cell, then starts a
    /// timer whose callback stops them. The timer starts even when show is false.
    /// </summary>
    public void ShowInBattle(bool show)
    {
        foreach (BattlefieldCell cell in cellList)
        {
            for (int gridIdx = 0; gridIdx < cell.gridList.Count; ++gridIdx)
            {
                if (gridIdx % (GRID_COUNT_PER_CELL / 2) >= GRID_COUNT_PER_SIDE)
                {
                    continue;
                }
                if (cell.gridList[gridIdx].inBattleObj == null)
                {
                    continue;
                }
                if (show)
                {
                    cell.gridList[gridIdx].inBattleGrid.Play();
                }
                else
                {
                    cell.gridList[gridIdx].inBattleGrid.Stop();
                }
            }
        }

        // 计时器后关闭
        TimerMngr.GetInstance().Create(() =>
        {
            // The callback reads cellList when it runs, so if Unload or Load changes the list in
            // the meantime, it stops the cells present at that moment.
            foreach (BattlefieldCell cell in cellList)
            {
                for (int gridIdx = 0; gridIdx < cell.gridList.Count; ++gridIdx)
                {
                    if (gridIdx % (GRID_COUNT_PER_CELL / 2) >= GRID_COUNT_PER_SIDE)
                    {
                        continue;
                    }
                    if (cell.gridList[gridIdx].inBattleObj == null)
                    {
                        continue;
                    }
                    cell.gridList[gridIdx].inBattleGrid.Stop();
                }
            }
        }, true).Start(inBattleFadeOutTime);
    }

    /// <summary>
    /// The callback captures this cell object, not its index, so it stops this cell's effects even
    /// if cellList changes before the callback runs.
    /// </summary>
    public void ShowInBattle(int cellIdx, bool show)
    {
        if (!CheckCellIdx(cellIdx))
        {
            return;
        }

        BattlefieldCell cell = cellList[cellIdx];
        for (int gridIdx = 0; gridIdx < cell.gridList.Count; ++gridIdx)
        {
            if (gridIdx % (GRID_COUNT_PER_CELL / 2) >= GRID_COUNT_PER_SIDE)
            {
                continue;
            }
            if (cell.gridList[gridIdx].inBattleObj == null)
            {
                continue;
            }
            if (show)
            {
                cell.gridList[gridIdx].inBattleGrid.Play();
            }
            else
            {
                cell.gridList[gridIdx].inBattleGrid.Stop();
            }
        }

        // 计时器后关闭
        TimerMngr.GetInstance().Create(() =>
        {
            for (int gridIdx = 0; gridIdx < cell.gridList.Count; ++gridIdx)
            {
                if (gridIdx % (GRID_COUNT_PER_CELL / 2) >= GRID_COUNT_PER_SIDE)
                {
                    continue;
                }
                if (cell.gridList[gridIdx].inBattleObj == null)
                {
                    continue;
                }
                cell.gridList[gridIdx].inBattleGrid.Stop();
            }
        }, true).Start(inBattleFadeOutTime);
    }

    /// <summary>
    /// The timer starts even when the indices are invalid. Its callback checks them again against
    /// cellList at run time and logs another error if they are still invalid.
    /// </summary>
    public void ShowInBattle(int cellIdx, int gridIdx, bool show)
    {
        if (CheckGridIdx(cellIdx, gridIdx))
        {
            BattlefieldCell cell = cellList[cellIdx];
            // Uses the same slot rule as the other overloads: the index within its half must be
            // below 6 and an in-battle node must exist.
            if (gridIdx % (GRID_COUNT_PER_CELL / 2) < GRID_COUNT_PER_SIDE
                && cell.gridList[gridIdx].inBattleObj != null)
            {
                if (show)
                {
                    cell.gridList[gridIdx].inBattleGrid.Play();
                }
                else
                {
                    cell.gridList[gridIdx].inBattleGrid.Stop();
                }
            }
        }
        // 计时器后关闭
        TimerMngr.GetInstance().Create(() =>
        {
            if (CheckGridIdx(cellIdx, gridIdx))
            {
                BattlefieldCell cell = cellList[cellIdx];
                if (gridIdx % (GRID_COUNT_PER_CELL / 2) < GRID_COUNT_PER_SIDE
                    && cell.gridList[gridIdx].inBattleObj != null)
                {
                    cell.gridList[gridIdx].inBattleGrid.Stop();
                }
            }
        }, true).Start(inBattleFadeOutTime);
    }

    #endregion

    #region 便捷方法

    /// <summary>
    /// Rejects, with a logged error, any index outside cellList or pointing at a null entry. On
    /// false, every checked caller returns null or does nothing.
    /// </summary>
    private bool CheckCellIdx(int cellIdx)
    {
        if (cellIdx < 0 || cellIdx >= cellList.Count || cellList[cellIdx] == null)
        {
            Debug.LogError("invalid battlefield cell idx: " + cellIdx);
            return false;
        }
        return true;
    }

    /// <summary>
    /// The cell is checked first, so an invalid cell logs only the cell error. gridIdx is then
    /// checked against that cell's actual list length.
    /// </summary>
    private bool CheckGridIdx(int cellIdx, int gridIdx)
    {
        if (CheckCellIdx(cellIdx))
        {
            BattlefieldCell cell = cellList[cellIdx];
            if (gridIdx < 0 || gridIdx >= cell.gridList.Count || cell.gridList[gridIdx] == null)
            {
				Debug.LogError("invalid battlefield grid idx: " + cellIdx + "." + gridIdx);
                return false;
            }
            return true;
        }
        return false;
    }
    #endregion

    // 战场边缘颜色
    public Color rimColor;
}
