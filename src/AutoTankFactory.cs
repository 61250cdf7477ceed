/*
 * Automatically produces tanks over three lanes. Initialize stores the lanes in centre, left,
 * right order and builds a bag of unlocked tank kinds. When manual is off, Update draws one kind
 * from the bag, waits until the passed silver covers its price, then asks OnCreateTank to build it
 * on a path chosen by that lane's GroupLine. Each GroupLine hands out its three paths in shuffled
 * order and skips a path whose sortie is busy. CreateEnemy and DieEnemy keep a static count of
 * live enemies per lane.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GroupLine
{
    public SWS.PathManager[] lineList;
    public SWS.PathManager lastPath;

    public eWayType wayType = eWayType.Center;

    /// <summary>
    /// Path indexes still to hand out this round. reset fills it with a shuffle of 0, 1 and 2, and
    /// callers take from the front.
    /// </summary>
    public Queue<int> usedList = new Queue<int>();
    
    public List<SortieLine> Sorties = new List<SortieLine>();

    public SWS.PathManager GetOnceLinePath()
    {
        // Refilling first starts a new shuffled round once all three indexes are used. The method
        // returns null when GetRandom finds no usable index.
        reset();
        
        int random = GetRandom();

        if (random == -1)
            return null;
        
        lastPath = lineList[random];
        return lastPath;
    }

    private void reset()
    {
        // Does nothing while any index remains. Otherwise it draws the first index, then redraws
        // until the second and third differ from the earlier ones, giving for example 2, 0, 1.
        // Random.Range with int bounds excludes 3.
        if (usedList.Count > 0)
            return;
        
        usedList.Enqueue(UnityEngine.Random.Range(0, 3));
        int first = usedList.Peek();
        
        int second = first;
        while (second == first) 
            second = UnityEngine.Random.Range(0, 3);
        usedList.Enqueue(second);

        int third = second;
        while (third == first || third == second)
            third = UnityEngine.Random.Range(0, 3);
        usedList.Enqueue(third);
    }

    private bool OnSortieing()
    {
        for(int i = 0; i < Sorties.Count; i++)
        {
            if (Sorties[i].sortieing)
                return true;
        }
        return false;
    }

    private bool OnAllSortieing()
    {
        for (int i = 0; i < Sorties.Count; i++)
        {
            if (Sorties[i].sortieing == false)
                return false;
        }
        return true;
    }

    /// <summary>
    /// For each idle sortie in turn, it looks for that sortie's index among the queued values.
    /// Non-matching values go back on the queue, so a pass with no match leaves the order
    /// unchanged. Example: queue 2, 0, 1, sortie 0 busy and sortie 1 idle: 2 and 0 rotate to the
    /// back, then 1 is returned, leaving 2, 0. Returns -1 when no idle sortie's index is queued.
    /// </summary>
    private int OnPartSortieing()
    {
        for (int index = 0; index < Sorties.Count; index++)
        {
            if(Sorties[index].sortieing == false)
            {
                for(int idxUsed = 0; idxUsed < usedList.Count; idxUsed++)
                {
                    int value = usedList.Dequeue();
                    if (value == index)
                        return value;
                    usedList.Enqueue(value);
                }

            }
        }
        return -1;
    }

    private int GetRandom()
    {
        // With no sortie busy, the next queued index is taken in order. With every sortie busy, -1
        // is returned and the queue is left as it is.
        if(OnSortieing() == false)
            return usedList.Dequeue();

        if(OnAllSortieing())
            //파견중인 라인 쉼
            return -1;
        
        return OnPartSortieing();
    }

}

public class AutoData
{
    public stTankData tankData;
    public eTankKind kind;

    public AutoData(stTankData tankData_, eTankKind kind_)
    {
        tankData = tankData_;
        kind = kind_;
    }
}

public class AutoTankFactory
{
    /// <summary>
    /// Live enemy counts per lane, reset by Initialize.
    /// </summary>
    public static int LeftEnemy = 0;
    public static int CenterEnemy = 0;
    public static int RightEnemy = 0;

    public static TankManager.DelegateCreateTank OnCreateTank;

    /// <summary>
    /// tankDatas holds every unlocked kind. tankQueue is the bag still to draw from this round.
    /// </summary>
    public static List<AutoData> tankDatas = new List<AutoData>();
    public static List<AutoData> tankQueue = new List<AutoData>();
    
    public static bool manual = true;

    public static List<GroupLine> Lines = new List<GroupLine>();
    /// <summary>
    /// Lane for the next tank: 0 centre, 1 left, 2 right, matching the order in which Lines is
    /// filled.
    /// </summary>
    public static int currentIndexLine = 0;

    public static AutoData currentAutoData = null;

    public static void Initialize(GroupLine leftLine_, GroupLine centerLine_, GroupLine rightLine_)
    {
        LeftEnemy = 0;
        CenterEnemy = 0;
        RightEnemy = 0;

        Lines.Clear();
        Lines.Add(centerLine_);
        Lines.Add(leftLine_);
        Lines.Add(rightLine_);

        currentIndexLine = 0;

        tankDatas.Clear();
        tankQueue.Clear();
        currentAutoData = null;

        // A kind counts as unlocked when its entry in tankLevels is zero or more. The list
        // position is cast to eTankKind.
        for (int kind = 0; kind < SingletonMonoBehaviour<AccountInfo>.singleton.tankLevels.Count; kind++)
        {
            int level = SingletonMonoBehaviour<AccountInfo>.singleton.tankLevels[kind];
            if (level < 0)
                continue;
            
            stTankData tankData = SingletonMonoBehaviour<GameInfo>.singleton.GetTankData((eTankKind)kind);
            AutoData data = new AutoData(tankData, (eTankKind)kind);

            tankDatas.Add(data);
            tankQueue.Add(data);
        }
    }

    public static void Update(int silver, SilverPricesRise silverPrice, ref string lineName)
    {
        if (manual)
            return;

        if (currentAutoData == null)
        {
            // Drawing without replacement and refilling once empty brings up every unlocked kind
            // once per round before any repeats.
            int random = UnityEngine.Random.Range(0, tankQueue.Count);
            currentAutoData = tankQueue[random];
            tankQueue.RemoveAt(random);

            if(tankQueue.Count == 0)
                tankQueue.AddRange(tankDatas);
        }

        // The drawn kind stays pending across frames until silver covers its elPDmoney and
        // creation succeeds.
        if(silver >= currentAutoData.tankData.elPDmoney)
        {
            // lineName is set to the lane letter for the callback and restored if creation fails.
            string backup = lineName;

            if (currentIndexLine == 0)
                lineName = "C";
            else if (currentIndexLine == 1)
                lineName = "L";
            else if (currentIndexLine == 2)
                lineName = "R";
            
            if (OnCreateTank(currentAutoData.kind, currentAutoData.tankData.elLevel, Lines[currentIndexLine].GetOnceLinePath()))
            {
                // Only a successful creation pays from silverPrice.Silver and moves to the next
                // lane in turn, with lane 2 wrapping to 0.
                silverPrice.Silver -= currentAutoData.tankData.elPDmoney;

                currentIndexLine++;
                if(currentIndexLine >= Lines.Count)
                    currentIndexLine = 0;

                currentAutoData = null;
            }
            else
                lineName = backup;
        }
        
    }

    public static void DieEnemy(eWayType wayType)
    {
        // Way types other than these three leave every counter unchanged.
        if (wayType == eWayType.Center)
            CenterEnemy--;
        else if (wayType == eWayType.Left)
            LeftEnemy--;
        else if (wayType == eWayType.Right)
            RightEnemy--;
    }

    public static void CreateEnemy(eWayType wayType)
    {
        if (wayType == eWayType.Center)
            CenterEnemy++;
        else if (wayType == eWayType.Left)
            LeftEnemy++;
        else if (wayType == eWayType.Right)
            RightEnemy++;
    }
}
