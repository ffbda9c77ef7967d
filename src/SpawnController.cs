/*
 * Places pieces and both home bases on MapController's grid and keeps a list of spawned pieces.
 * SpawnChess first applies a type gate: typeControl -1 allows any order, 0 blocks all, and a
 * positive value allows only that order. Then it checks the side's enable flag and needs an empty
 * cell on that side's half, x 0–7 for cold and 8 or more for warm. Pieces are written to the map
 * as order plus 100 for cold or 200 for warm. Start blocks spawning until the first frame ends,
 * then builds both bases and, in the main game, four starting pieces.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnController : MonoBehaviour
{
    List<GameObject> chessList=new List<GameObject>();
    public static SpawnController instance;
    public GameObject[] coldPrefab;
    public GameObject[] warmPrefab;
    public GameObject coldHomePrefab;
    public GameObject warmHomePrefab;
    GameObject coldHome;
    GameObject warmHome;
    /// <summary>
    /// Bases are stored in the map under the offset alone (100 or 200); pieces use offset plus
    /// order.
    /// </summary>
    readonly int coldOffset=100;
    readonly int warmOffset=200;
    int typeControl;
    bool warmControl;
    bool coldControl;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        typeControl=-1;
        warmControl=true;
        coldControl=true;

        StartCoroutine(SpawnBuildings());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool SpawnChess(bool isCold,int order, Vector3 pos)
    {
        if (typeControl==0){
            return false;
        }
        else if(typeControl>0 && order!= typeControl){
            return false;
        }
        if (isCold)
        {
            return SpawnCold(order,pos);
        }
        else
        {
            return SpawnWarm(order,pos);
        }
    }

    private bool SpawnCold(int order, Vector3 pos)
    {
        if(!coldControl){
            return false;
        }
        // Rounds to the nearest cell. Example: order 5 at (3.4, 6.6) uses cell (3, 7),
        // coldPrefab[4] and map code 105.
        int xx= Mathf.RoundToInt(pos.x);
        int yy= Mathf.RoundToInt(pos.y);
        if (MapController.instance.VerboseMap()[xx, yy] == 0 && xx<=7)
        {
            GameObject temp = Instantiate(coldPrefab[order - 1], new Vector3(xx, yy), Quaternion.identity);
            MapController.instance.ChangeMap(xx, yy, order + coldOffset, temp);
            temp.GetComponent<ChessController>().Initialize(true, xx, yy, order + coldOffset);
            chessList.Add(temp);
            // Spawns are counted only while a single type is being enforced.
            if (typeControl>0){
                InteractionController.instance.AddSpawnCount();
            }
            return true;
        }
        else
        {
            Fail();
            return false;
        }

    }

    private bool SpawnWarm(int order, Vector3 pos)
    {
        if(!warmControl){
            return false;
        }
        int xx = Mathf.RoundToInt(pos.x);
        int yy = Mathf.RoundToInt(pos.y);
        if (MapController.instance.VerboseMap()[xx, yy] == 0 && xx>=8)
        {
            GameObject temp = Instantiate(warmPrefab[order - 1], new Vector3(xx, yy), Quaternion.identity);
            MapController.instance.ChangeMap(xx, yy, order + warmOffset,temp);
            temp.GetComponent<ChessController>().Initialize(false, xx, yy, order + warmOffset);
            chessList.Add(temp);
            if (typeControl>0){
                InteractionController.instance.AddSpawnCount();
            }
            return true;
        }
        else
        {
            Fail();
            return false;
        }
    }
    public void RemoveChess(bool isCold,GameObject obj){
        chessList.Remove(obj);
    }
    /// <summary>
    /// Returns the live list itself, so callers see later additions and removals.
    /// </summary>
    public List<GameObject> GetChessList()
    {
        return chessList;
    }
    public void DestroyAll()
    {
        // Iterates over a snapshot, so the loop is unaffected if chessList changes while pieces
        // die.
        GameObject[] objs = chessList.ToArray();
        foreach (GameObject temp in objs)
        {
            if (temp != null)
            {
                temp.GetComponent<ChessController>().Death(false);
            }
        }
    }
    void Fail()
    {

    }

    IEnumerator SpawnBuildings(){
        yield return StartCoroutine(StartControl());
        // Each base covers a 2x3 block of cells (x 0–1 or 14–15, y 3–5) and is centred at x 0.5 or
        // 14.5, y 4.
        coldHome= Instantiate(coldHomePrefab, new Vector3(0.5f, 4f), Quaternion.identity);
        MapController.instance.ChangeMap(0, 3, coldOffset, coldHome);
        MapController.instance.ChangeMap(0, 4, coldOffset, coldHome);
        MapController.instance.ChangeMap(0, 5, coldOffset, coldHome);
        MapController.instance.ChangeMap(1, 3, coldOffset, coldHome);
        MapController.instance.ChangeMap(1, 4, coldOffset, coldHome);
        MapController.instance.ChangeMap(1, 5, coldOffset, coldHome);
        coldHome.GetComponent<BaseController>().Initialize(true, coldOffset);
        warmHome= Instantiate(warmHomePrefab, new Vector3(14.5f, 4f), Quaternion.identity);
        MapController.instance.ChangeMap(14, 3, warmOffset, warmHome);
        MapController.instance.ChangeMap(14, 4, warmOffset, warmHome);
        MapController.instance.ChangeMap(14, 5, warmOffset, warmHome);
        MapController.instance.ChangeMap(15, 3, warmOffset, warmHome);
        MapController.instance.ChangeMap(15, 4, warmOffset, warmHome);
        MapController.instance.ChangeMap(15, 5, warmOffset, warmHome);
        warmHome.GetComponent<BaseController>().Initialize(false, warmOffset);
        if (GameController.instance.IsMainGame()){
            // These go straight through SpawnChess, so no gold is charged for the starting pieces.
            SpawnChess(true,5,new Vector3(3,1));
            SpawnChess(true,5,new Vector3(3,7));
            SpawnChess(false,5,new Vector3(12,1));
            SpawnChess(false,5,new Vector3(12,7));
        }
    }

    public void ChangeTypeControl(int type){
        typeControl = type;
    }

    public void SetCold(bool able){
        coldControl=able;
    }
    public void SetWarm(bool able){
        warmControl=able;
    }

    IEnumerator StartControl(){
        // Holding typeControl at 0 until the frame ends rejects every SpawnChess call made during
        // the first frame.
        ChangeTypeControl(0);
        yield return new WaitForEndOfFrame();
        ChangeTypeControl(-1);
    }
}
