/*
 * Builds the 16 by 9 tile grid with a border ring and centers the camera on it. It also keeps
 * three parallel grids that other scripts read and update: the terrain value of each cell, a
 * working copy that ChangeMap overwrites, and the object placed on each cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapController : MonoBehaviour
{
    public GameObject[] gridPrefab;
    public GameObject mapSplitter;

    public static MapController instance;

    /// <summary>
    /// Must not exceed 16 and 9, the fixed sizes of the arrays below.
    /// </summary>
    public int col = 16;
    public int row = 9;

    /// <summary>
    /// Never written, so each entry is 0 and every cell uses gridPrefab[0].
    /// </summary>
    private readonly int[,] defaultMap = new int[16, 9];

    private List<GameObject> mapHolder = new List<GameObject>();

    private int[,] verboseMap = new int[16, 9];
    private int[,] terrianMap = new int[16, 9];
    private GameObject[,] objectMap = new GameObject[16, 9];

    private Vector3 center;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        GenerateMap(defaultMap);
    }
    void GenerateMap(int[,] map)
    {
        // Destroys tiles from an earlier call, so the map can be regenerated without stacking
        // objects.
        foreach (GameObject g in mapHolder)
        {
            Destroy(g);
        }
        mapHolder.Clear();

        // With 16 by 9 the center is (7.5, 4, 0); the camera sits 0.25 higher at z -10.
        center = new Vector3((col - 1) / 2f, (row - 1) / 2f, 0);
        for (int i = 0; i < col; i++)
        {
            for (int j = 0; j < row; j++)
            {
                GameObject gridGO = Instantiate(gridPrefab[map[i, j]], new Vector3(i, j, 0), Quaternion.identity);
                gridGO.transform.parent = this.transform;
                mapHolder.Add(gridGO);
            }
        }
        GameObject mapSplitterGO = Instantiate(mapSplitter, center, Quaternion.identity);
        mapSplitterGO.transform.parent = this.transform;
        mapHolder.Add(mapSplitterGO);
        Camera.main.transform.position = center + new Vector3(0, 0.25f, -10);
        // Surrounds the grid with gridPrefab[1] tiles on columns -1 and col and rows -1 and row.
        for (int i = -1; i < col + 1; i++)
        {
            GameObject gridGO = Instantiate(gridPrefab[1], new Vector3(i, -1, 0), Quaternion.identity);
            gridGO.transform.parent = this.transform;
            mapHolder.Add(gridGO);
            gridGO = Instantiate(gridPrefab[1], new Vector3(i, row, 0), Quaternion.identity);
            gridGO.transform.parent = this.transform;
            mapHolder.Add(gridGO);
        }
        for (int i = -1; i < row + 1; i++)
        {
            GameObject gridGO = Instantiate(gridPrefab[1], new Vector3(-1, i, 0), Quaternion.identity);
            gridGO.transform.parent = this.transform;
            mapHolder.Add(gridGO);
            gridGO = Instantiate(gridPrefab[1], new Vector3(col, i, 0), Quaternion.identity);
            gridGO.transform.parent = this.transform;
            mapHolder.Add(gridGO);
        }
        for (int i = 0; i < col; i++)
        {
            for (int j = 0; j < row; j++)
            {
                // Values come from the map argument, so each cell's terrain value matches the tile
                // index used for it.
                terrianMap[i, j] = map[i, j];
                verboseMap[i, j] = map[i, j];
                objectMap[i, j] = null;
            }
        }
    }

    /// <summary>
    /// Returns the live array rather than a copy, so callers see and can change the stored values.
    /// </summary>
    public int[,] TerrianMap()
    {
        return terrianMap;
    }
    public int[,] VerboseMap()
    {
        return verboseMap;
    }
    public GameObject[,] ObjectMap()
    {
        return objectMap;
    }
    /// <summary>
    /// Updates only the working map and the object map; terrianMap keeps the generated terrain.
    /// </summary>
    public void ChangeMap(int x, int y, int num, GameObject obj)
    {
        verboseMap[x, y] = num;
        objectMap[x, y] = obj;
    }

    public Vector3 Center()
    {
        return center;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
