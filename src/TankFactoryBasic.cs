/*
 * Builds tank GameObjects for both sides. Player tanks pass through a production queue.
 * InsertProduction adds a PartsProcess item to the NGUI grid, and Update advances only the front
 * item. When an item raises RequestCreateTankEvent, CreateTank spawns the tank and removes the
 * front item. Enemy tanks skip the queue and are spawned at once by InsertProductionEnemy. Both
 * paths use InitializeTank to add the kind-specific TankBasic component, and both draw ids from
 * the shared gameID counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TankFactoryBasic : iTankFactory {
    public iTankRepository tankRepository;
    public iTankRepository tankEnemyRepository;
    public GameObject partsPrefab;
    public UIScrollView scrollView;
    public UIGrid grid;
    /// <summary>
    /// Indexed by (int)eTankKind, so the array order must follow the enum. A prefab's name also
    /// serves as the sprite name of its queue item.
    /// </summary>
    public GameObject[] tankPrefab;

    private int queue;
    /// <summary>
    /// Incremented for every tank of either side, so ids are unique within one factory.
    /// </summary>
    private int gameID = 2; //시작 id 2번부터
    
    /// <summary>
    /// Player production items in insertion order. Update advances only the head, and CreateTank
    /// removes the head.
    /// </summary>
    private Queue<PartsProcess> partsQueues = new Queue<PartsProcess>();

    private void Awake()
    {
        gameID = 2;
    }

    //생산목록 추가
    public bool InsertProduction(eTankKind kind, int level, SWS.PathManager line, string lineName, string moveTypeClassName, eWayType wayType)
    {
        // A null path rejects the request before any UI is created.
        if (line == null)
            return false;

        // Queue capacity comes from the account base row for the player's queueLevel. When the
        // queue is full, nothing is added and false is returned.
        stAccoutBase accountBase = SingletonMonoBehaviour<GameInfo>.singleton.accoutBase[SingletonMonoBehaviour<AccountInfo>.singleton.queueLevel];
        if(partsQueues.Count >= accountBase.elMaxQueue)
           return false;

        GameObject go = NGUITools.AddChild(grid.gameObject, partsPrefab);
        go.GetComponent<UISprite>().spriteName = tankPrefab[(int)kind].name;

        PartsProcess partsProcess = go.GetComponent<PartsProcess>();
        partsProcess.parts = new TankParts(kind, level, moveTypeClassName, line, wayType);
        partsProcess.label.text = lineName;

        partsProcess.Initialize();
        // CreateTank dequeues the head when fired, which matches the item that finished, because
        // only the head is ever advanced.
        partsProcess.RequestCreateTankEvent += CreateTank; //이벤트 등록

        partsQueues.Enqueue(partsProcess);
        // Re-lays out the grid and resets the scroll view so the new item appears in place.
        grid.repositionNow = true;
        scrollView.ResetPosition();
        return true;
    }

    public bool InsertProductionEnemy(eTankKind kind, int level, SWS.PathManager line, string moveTypeClassName, eWayType wayType)
    {
        //팩토리에서 팩토리로 넘겨줌 - 적 파츠 생산
        TankParts parts = new TankParts(kind, level, moveTypeClassName, line, wayType);

        GameObject go = GameObject.Instantiate(tankPrefab[(int)parts.index]) as GameObject;
        // Turned 180 degrees about its own up axis, while player tanks spawn unrotated, so the two
        // sides face opposite ways.
        go.transform.RotateAround(go.transform.position, go.transform.up, 180f);
        go.name = "enemy " + tankPrefab[(int)parts.index].name;
        go.tag = "Enemy";
        Func.ChangeTagByLayer(go, LayerMask.NameToLayer("TankBody"), "Enemy", false);


        //탱크 붙이기, 상속받은 스크립트 오류 체크
        bool isInit = InitializeTank(gameID++, go, parts, tankRepository);
        NJGMapItem mapItem = go.GetComponent<NJGMapItem>();
        // Map marker type 2 marks enemies, and type 1 marks player tanks.
        mapItem.type = 2;
        if (isInit == false)
        { 
            Debug.LogError("fail AddComponentTank in script");
            // On failure the half-built object is destroyed and the enemy is not registered.
            if (go != null) GameObject.Destroy(go);
            return false;
        }

        //repository 적 저장소에 등록
        tankEnemyRepository.Add(go);
        return true;
    }

    private void Update()
    {
        // Only the front item makes progress, so tanks are produced one at a time.
        if (partsQueues.Count == 0)
            return;

        PartsProcess partsProcess = partsQueues.Peek();
        partsProcess.UpdateMaking();
    }

    private void CreateTank(TankParts parts)
    {
        GameObject go = GameObject.Instantiate(tankPrefab[(int)parts.index]) as GameObject;
        go.name = "our " + tankPrefab[(int)parts.index].name;
        go.tag = "OurArmy";
        Func.ChangeTagByLayer(go, LayerMask.NameToLayer("TankBody"), "OurArmy", false);

        // A player tank is initialized with tankEnemyRepository, where enemies are stored.
        bool isInit = InitializeTank(gameID++, go, parts, tankEnemyRepository);
        NJGMapItem mapItem = go.GetComponent<NJGMapItem>();
        mapItem.type = 1;
        if (isInit == false)
        {
            Debug.LogError("fail AddComponentTank in script");
            if (go != null) GameObject.Destroy(go);
            return;
        }

        //UI
        PartsProcess partsProcess = partsQueues.Dequeue();
        GameObject.Destroy(partsProcess.gameObject);
        grid.repositionNow = true;
        scrollView.ResetPosition();
        tankRepository.Add(go);
    }

    /// <summary>
    /// 생성된 탱크 GO 오브젝트에 게임 데이터 기반의 컴포넌트 붙이기, sutFloatGameObjectData
    /// </summary>
    /// <param name="gameID_"></param>오브젝트에 고유번호 부여, 내 파츠/적 파츠 나누기 위함
    /// <param name="go"></param>생성된 기본 오브젝트
    private bool InitializeTank(int gameID_, GameObject go, TankParts parts, iTankRepository repository)
    {
        // Each listed eTankKind adds its own TankBasic subclass. Any other kind adds nothing, so
        // tankBasic stays null, Initialize is skipped and false is returned.
        bool isAdd = true;
        TankBasic tankBasic = null;

        switch (parts.index)
        {
            case eTankKind.Basic:
                tankBasic = go.AddComponent<TankBasic>();
                break;
            case eTankKind.Guard:
                tankBasic = go.AddComponent<TankGuard>();
                break;
            case eTankKind.Speed:
                tankBasic = go.AddComponent<TankSpeed>();
                break;
            case eTankKind.Sniper:
                tankBasic = go.AddComponent<TankSniper>();
                break;
            case eTankKind.AttackSpeed:
                tankBasic = go.AddComponent<TankAttackSpeed>();
                break;
            case eTankKind.Cure:
                tankBasic = go.AddComponent<TankCure>();
                break;
            case eTankKind.Rush:
                tankBasic = go.AddComponent<TankRush>();
                break;
            case eTankKind.Absorb:
                tankBasic = go.AddComponent<TankAbsorb>();
                break;

            case eTankKind.Siege:
                tankBasic = go.AddComponent<TankSiege>();
                break;
            case eTankKind.AttackBuff:
                tankBasic = go.AddComponent<TankAttackBuff>();
                break;
            case eTankKind.DefenseBuff:
                tankBasic = go.AddComponent<TankDefenseBuff>();
                break;
            case eTankKind.MoveBuff:
                tankBasic = go.AddComponent<TankMoveBuff>();
                break;
            case eTankKind.RangeBuff:
                tankBasic = go.AddComponent<TankRangeBuff>();
                break;
            case eTankKind.CooltimeBuff:
                tankBasic = go.AddComponent<TankCooltimeBuff>();
                break;
            case eTankKind.AttackDebuff:
                tankBasic = go.AddComponent<TankAttackDebuff>();
                break;
            case eTankKind.DefenseDebuff:
                tankBasic = go.AddComponent<TankDefenseDeBuff>();
                break;
            case eTankKind.MoveDebuff:
                tankBasic = go.AddComponent<TankMoveDebuff>();
                break;
            case eTankKind.RangeDebuff:
                tankBasic = go.AddComponent<TankRangeDebuff>();
                break;
            case eTankKind.CooltimeDebuff:
                tankBasic = go.AddComponent<TankCooltimeDebuff>();
                break;
            case eTankKind.PoisonBuff:
                tankBasic = go.AddComponent<TankPoisonBuff>();
                break;

            default:
                isAdd = false;
                break;
        }

        if (isAdd)
            tankBasic.Initialize(gameID_, parts, repository);

        return isAdd;
    }

}
