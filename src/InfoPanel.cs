/*
 * Drives a tabbed information panel for rules, pay slip, game history, results and reports. It
 * fetches history and results over HTTP and sends claim, bulk-claim and delete requests through
 * SFSConnect. Tab handlers swap button sprites and call TabsActivate; the history and result
 * handlers also build a query URL from the game type, the calendar dates and a day timestamp, then
 * start the loadData or loadResult coroutine. loadData refills the shared
 * GameController.Instance.gameHistory list, works out the paging state and hands off to
 * PopulateGameHistory, which creates rows and running totals. GHClicked records selectedTicket and
 * sets the claim and cancel buttons; the claim, print, delete and details actions then look that
 * ticket up in the same shared list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Aptitude;
using Sfs2X.Entities.Data;

/// <summary>
/// Start publishes this component through the static instance field, so instance stays null until
/// Start has run on this object. Most handlers read global state from UIManager.Instance (game
/// type, print flags, bets) and GameController.Instance (history list, current spinID, user name),
/// so those singletons must exist before any tab is opened.
/// </summary>
public class InfoPanel : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not Awake, so any read made before this object's first frame sees null.
    /// </summary>
    public static InfoPanel instance;

    public GameObject rulesTab;
    /// <summary>
    /// The four sprites here are read only by OnHistoryPressed and OnReportPressed, which swap the
    /// history and report button images against each other. Every other tab handler uses
    /// TabPressedSprite and TabNormalSprite instead, so the two pairs can disagree if both paths
    /// touch the same button.
    /// </summary>
    public Sprite selectedHistory;
    public Sprite normalHistory;
    public Sprite selectedReport;
    public Sprite normalReport;
    /// <summary>
    /// Rows parsed by loadResult. The list is cleared only after a request succeeds, so on a
    /// request error the previous rows stay in memory and on screen.
    /// </summary>
    private List<ResultHistory> resulthistory = new List<ResultHistory>();

    /// <summary>
    /// Tab roots switched by TabsActivate. betDetailsTab is outside that set: DetailsPressed opens
    /// it and OnInfoPressed closes it.
    /// </summary>
    public GameObject payCheckTab;
    public GameObject historyTab;
    public GameObject reportTab;
    public GameObject ResultTab;
    public GameObject betDetailsTab;

    /// <summary>
    /// The date string of resultCalendar becomes both fromDate and toDate when results are
    /// re-queried for a chosen day in viewResultPressed(false).
    /// </summary>
    [Header("Calenders")]
    public CalendarController resultCalendar;
    /// <summary>
    /// gameHistory0 supplies the from date and gameHistory1 the to date for every history query and
    /// for AllClaimTicket. AllClaimTicket passes both through long.Parse, so their date strings
    /// must be all digits there. Both calendars are reset on open and on disable.
    /// </summary>
    public CalendarController gameHistory0,gameHistory1;

    /// <summary>
    /// These view buttons are disabled while their request is pending. They are re-enabled by
    /// loadData or loadResult on either success or error, which stops a second request from
    /// overlapping the first.
    /// </summary>
    [Space]
    public Button resultViewBtn;
    public Button historyViewBtn;

    /// <summary>
    /// Prefabs cloned once per row. Each must contain the child names that the populate methods
    /// look up with Find or GetChild. A missing name makes Find return null, and the following
    /// GetComponent call throws, stopping the whole list mid-build.
    /// </summary>
    [Header("Prefabs")]
    public GameObject paySlipSlotPrefab;
    public GameObject gameHistoryPrefab;
    public GameObject resultPrefab;
    public GameObject BetDetailsItem;

    /// <summary>
    /// Each container must hold its scrolling content at GetChild(0).GetChild(0). Rows are parented
    /// there, the content is sized there, and the Clear methods destroy children from there, so all
    /// three places must agree on that path.
    /// </summary>
    [Space]
    [Header("Contants")]
    public GameObject singlePaySlipCont;
    public GameObject doublePaySlipCont;
    public GameObject triplePaySlipCont;
    public GameObject resultCont;
    public GameObject gameHistoryCont;
    public GameObject betDetailsConstant;

    [Space]
    [Header("Buttons")]
    public Button rulesBtn;
    public Button historyBtn;
    public Button payBtn;
    public Button ReportBtn;
    public Button ResultBtn;

    /// <summary>
    /// GHClicked and PopulateGameHistory set these buttons' interactable state from the selected
    /// ticket and the loaded rows. No other gate exists in the click handlers beyond the checks
    /// they repeat themselves.
    /// </summary>
    [Space]
    [Header("Game History Buttons")]
    public Button claimButtonGH;
    public Button cancelButtonGH;
    public Button allClaimButtonGH;
    public Button detailsButtonGH;

    /// <summary>
    /// Shown when a request starts. They are hidden by the matching populate method after success,
    /// or by the coroutine's error branch.
    /// </summary>
    [Space]
    [Header("Loading Panels")]
    public GameObject resultLoadingPanel;
    public GameObject gameHistoryLoadingPanel;

    [Space]
    public Sprite TabPressedSprite;
    public Sprite TabNormalSprite;

    /// <summary>
    /// Ticket id of the row last chosen through GHClicked. ClaimTicket, PrintTicket and
    /// DeleteTicket compare it through int.Parse, while DetailsPressed compares it through
    /// ticketId.ToString(), so it must be a plain integer string.
    /// </summary>
    public string selectedTicket;
    /// <summary>
    /// Raw response text of the most recent history or result request; each load overwrites it.
    /// </summary>
    private string data;

    /// <summary>
    /// claimPrintT and cancelPrintT mirror UIManager claimPrint and cancelPrint: OnHistoryPressed
    /// pushes the stored flags into them, and ClaimPrint and CancelPrint copy them back. allHistory
    /// feeds showAllHistory through AllHistory, but Start hides it.
    /// </summary>
    public Toggle claimPrintT, cancelPrintT,allHistory;

    /// <summary>
    /// Filter flag for PopulateGameHistory. When true, every loaded entry gets a row. Each history
    /// request sets it back to true before loading.
    /// </summary>
    public bool showAllHistory;

    /// <summary>
    /// The page buttons are wired in Start. Its blocker overlay stays active while ChangeResultPage
    /// waits for the next page.
    /// </summary>
    public PageControl historyPageControl;
   

    public int[] tempI;
    /// <summary>
    /// Paging state for history requests. totalPages is derived in loadData from the server's
    /// totalCount using 100 entries per page. ChangeResultPage moves currentpageNumber by one and
    /// currentOffset by 100, so page p pairs with offset (p - 1) * 100, for example page 3 with
    /// offset 200.
    /// </summary>
    public int totalPages;
    public int currentpageNumber;
    public int totalCurrentEntry;
    public int currentOffset;

    /// <summary>
    /// Holds the ticket id as a long while DeleteTicket builds the delete request.
    /// </summary>
    private long ticketLong;

    /// <summary>
    /// Label targets for the totals that PopulateGameHistory computes.
    /// </summary>
    public Text playTotalT;
    public Text wonTotalT;
    public Text endPTotalT;
    public Text commTotalTxt;
    /// <summary>
    /// Running sums reset at the start of PopulateGameHistory. They add up only the rows that pass
    /// its filter, belong to a finished game and are not cancelled.
    /// </summary>
    private int playTotal;
    private int wonTotal;
    private int endPTotal;
    private double commTotal;

    /// <summary>
    /// Hides the all-history toggle and forces showAllHistory on, so the row filter in
    /// PopulateGameHistory shows every entry unless AllHistory is called later.
    /// </summary>
    void Start()
    {
        showAllHistory = true;
        allHistory.gameObject.SetActive(false);
        instance = this;
        resultLoadingPanel.SetActive(false);
        historyPageControl.blocker.SetActive(false);
        // RemoveAllListeners clears only listeners added from script, then one listener per
        // direction is added, so each button press makes exactly one ChangeResultPage call from
        // this code.
        historyPageControl.increaseBtn.onClick.RemoveAllListeners();
        historyPageControl.decreaseBtn.onClick.RemoveAllListeners();
        historyPageControl.increaseBtn.onClick.AddListener(() => { ChangeResultPage(true); });
        historyPageControl.decreaseBtn.onClick.AddListener(() => { ChangeResultPage(false); });
    }

    /// <summary>
    /// Hides the panel; the tab handlers reactivate it with SetActive(true).
    /// </summary>
    public void Init()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets selectedTicket, then sets the claim and cancel buttons for every history entry with
    /// that ticket id. An empty or null id only updates selectedTicket. A non-numeric id makes
    /// int.Parse throw a FormatException.
    /// </summary>
    internal void GHClicked(string a)
    {
        selectedTicket = a;
        // The rules apply in order. A ticket with no result yet (luckyNo empty) can be cancelled
        // but not claimed. A resulted ticket starts with both buttons off. An unclaimed,
        // uncancelled win then turns claim on, and a claimed win keeps both off. For example, a
        // ticket with a result and 20 winChips not yet claimed ends with only claim enabled.
        if (!string.IsNullOrEmpty(a))
        {
            GameController gameController = GameController.Instance;
            foreach (var gameHistory in gameController.gameHistory)
            {
                if (gameHistory.ticketId == int.Parse(a))
                {
                    if (gameHistory.luckyNo == string.Empty)
                    {
                        claimButtonGH.interactable = false;
                        cancelButtonGH.interactable = true;
                    }
                    else
                    {
                        claimButtonGH.interactable = false;
                        cancelButtonGH.interactable = false;
                    }
                    // This check runs after the luckyNo check and overrides it, so a winning
                    // ticket's state depends only on claimed and cancelled.
                    if (gameHistory.winChips > 0 && !gameHistory.claimed && !gameHistory.cancelled)
                    {
                        claimButtonGH.interactable = true;
                        cancelButtonGH.interactable = false;
                    }
                    else if (gameHistory.winChips > 0 && gameHistory.claimed && !gameHistory.cancelled)
                    {
                        claimButtonGH.interactable = false;
                        cancelButtonGH.interactable = false;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only GameS2W2 plays a click sound here. Its sprite changes are repeated below for every game
    /// type, which also resets payBtn.
    /// </summary>
    public void OnRulesPressed()
    {
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.GameS2W2:
                AudioManager.Instance.PlayEffects(Effects.BUTTON_STW);
                rulesBtn.GetComponent<Image>().sprite = TabPressedSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                break;
        }
        // The sprite updates and TabsActivate run for every game type after the switch, so the
        // rules tab opens even when no case matched.
        ReportBtn.interactable = true;
        rulesBtn.GetComponent<Image>().sprite = TabPressedSprite;
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        this.gameObject.SetActive(true);
        TabsActivate(true, false,false,false,false);
    }
    /// <summary>
    /// Copies the toggle into UIManager; OnCloseInfoDialog later writes the flag to PlayerPrefs.
    /// </summary>
    public void ClaimPrint()
    {
        UIManager.Instance.claimPrint = claimPrintT.isOn;
    }
    public void CancelPrint()
    {
        UIManager.Instance.cancelPrint = cancelPrintT.isOn;
    }
    /// <summary>
    /// Only changes the filter flag. The list is not rebuilt until the next PopulateGameHistory,
    /// and every history request sets the flag back to true first.
    /// </summary>
    public void AllHistory()
    {
        showAllHistory = allHistory.isOn;
    }
    /// <summary>
    /// Builds the pay slip from the bets currently held in UIManager.seatBetDict, not from the
    /// server history.
    /// </summary>
    public void OnPayCheckPressed()
    {
        ReportBtn.interactable = true;
        payBtn.GetComponent<Image>().sprite = TabPressedSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        this.gameObject.SetActive(true);
        TabsActivate(false, true,false,false,false);
        PreparePayslip();
    }

    /// <summary>
    /// Returns the response body, or the literal "not loaded" if the request has not finished. Both
    /// coroutines wait for isDone before calling it, so there they always get the body.
    /// </summary>
    string jsonData(WWW url)
    {
        if (url.isDone)
        {
            return url.text;
        }
        else
            return "not loaded";
    }
    /// <summary>
    /// Coroutine started by OnHistoryPressed, viewResultPressed(true) and ChangeResultPage. It
    /// polls the request once per frame until done. It then replaces
    /// GameController.Instance.gameHistory with the entries parsed from "data", derives totalPages
    /// from "totalCount", sets the page buttons and rebuilds the rows through PrepareGameHistory.
    /// </summary>
    IEnumerator loadData(WWW url)
    {
        Debug.Log(url.url);
        while (!url.isDone)
            yield return null;
        // On a transport error the blocker and loading panel are hidden and the view button is
        // re-enabled. The existing history list is left as it was.
        if (!string.IsNullOrEmpty(url.error))
        {
            historyPageControl.blocker.SetActive(false);
            gameHistoryLoadingPanel.SetActive(false);
            historyViewBtn.interactable = true;
            yield break;
        }
        data = jsonData(url);
        JsonData json = JsonMapper.ToObject(data);
        // The shared list is cleared before parsing, so any exception thrown while reading the
        // JSON leaves it holding only the entries parsed so far.
        GameController.Instance.gameHistory.Clear();
        totalCurrentEntry = 0;
        JsonData jsData = json["data"];
        var totalEntrys = (int)json["totalCount"];
        // Ceiling division by a page size of 100. For example, a totalCount of 250 loops twice
        // (250 to 150 to 50, pages = 2), and the remainder 50 adds a third page. Exactly 100 gives
        // 1 page, and 0 gives 0 pages.
        totalPages = 0;
        while (totalEntrys > 100)
        {
            totalPages++;
            totalEntrys -= 100;
        }
        if (totalEntrys > 0)
        {
            totalPages++;
        }
        // Every explicit cast below expects the JSON field to already hold that type, and each
        // entry must contain every named key.
        for (int i = 0; i < jsData.Count; i++)
        {
            int tId = (int)jsData[i]["ticketId"];
            int pCs = (int)jsData[i]["playedChips"];
            int wCs = (int)jsData[i]["winChips"];
            bool claimed = (bool)jsData[i]["claimed"];
            int gameId = (int)jsData[i]["gameId"];
            double comm = (double)jsData[i]["stokezPoints"];
            string LN = (string)jsData[i]["luckyNo"];
            int PSV = (int)jsData[i]["bonusSpinVal"];
            string drawTime = (string)jsData[i]["spinTime"];
            string ticketTime = (string)jsData[i]["ticketTime"];
            bool canceled = (bool)jsData[i]["cancelled"];
            // Always true here, so the "-N" and "X" branches in PopulateGameHistory depend only on
            // bonusSpinVal for entries loaded by this method.
            bool hasBonus = true;
            List<Bets> betS = new List<Bets>();
            List<Bets> betD = new List<Bets>();
            List<Bets> betT = new List<Bets>();
            List<GroupBets> groupB = new List<GroupBets>();
            string gID;

            gID = gameId.ToString();
            string seatNo;
            int chip;
            double prize;
            // Bets are split by seat-string length: one character goes to single, two to double,
            // three to triple. Seats of any other length are dropped from the entry.
            for (int j = 0; j < jsData[i]["bets"].Count; j++)
            {
                seatNo = (string)jsData[i]["bets"][j]["seatNo"];
                chip = (int)jsData[i]["bets"][j]["chips"];
                prize = (int)jsData[i]["bets"][j]["prize"];
                Bets bet = new Bets(seatNo, chip, prize);
                // Within each list all seats have the same length, so string order matches numeric
                // order for digit seats. For example, "07" sorts before "12".
                if (seatNo.Length == 1)
                {
                    betS.Add(bet);
                }
                else if (seatNo.Length == 2)
                {
                    betD.Add(bet);
                }
                else if (seatNo.Length == 3)
                {
                    betT.Add(bet);
                }
            }
            // AB1 orders single bets by the character at index 1 of the seat string. Every other
            // game type orders each list by the whole seat string.
            switch (UIManager.Instance.gameType)
            {
                case GameUtil.GameType.AB1:
                    {
                        betS.Sort(delegate (Bets x, Bets y) {
                            return x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1));
                        });

                        betD.Sort(delegate (Bets x, Bets y) {
                            return x.seatNo.CompareTo(y.seatNo);
                        });
                        betT.Sort(delegate (Bets x, Bets y) {
                            return x.seatNo.CompareTo(y.seatNo);
                        });
                        break;
                    }
                default:
                    {
                        betS.Sort(delegate (Bets x, Bets y) {
                            return x.seatNo.CompareTo(y.seatNo);
                        });
                        betD.Sort(delegate (Bets x, Bets y) {
                            return x.seatNo.CompareTo(y.seatNo);
                        });
                        betT.Sort(delegate (Bets x, Bets y) {
                            return x.seatNo.CompareTo(y.seatNo);
                        });
                        break;
                    }
            }
            string seatGroup0;
            string seatNo0;
            int chip0;
            double prize0;
            // Group bets are kept in the order the server sent them and are not sorted.
            for (int j = 0; j < jsData[i]["groupBets"].Count; j++)
            {
                seatGroup0 = (string)jsData[i]["groupBets"][j]["group"];
                seatNo0 = (string)jsData[i]["groupBets"][j]["seatNo"];
                chip0 = (int)jsData[i]["groupBets"][j]["chips"];
                prize0 = (int)jsData[i]["groupBets"][j]["prize"];
                GroupBets bet0 = new GroupBets(seatGroup0, seatNo0, chip0, prize0);
                groupB.Add(bet0);
            }
            // hasBonus is passed as the last argument; the remaining values come straight from the
            // JSON fields read above.
            GameHistory gameHist = new GameHistory(gID, pCs, wCs, claimed, tId, betS, betD, betT, LN, PSV, drawTime, ticketTime, canceled, comm, groupB,hasBonus);
            GameController.Instance.gameHistory.Add(gameHist);
        }
        // Page buttons follow the current page. With 3 pages, page 1 enables only next, page 3
        // enables only previous, and page 2 enables both. With zero or one loaded entry, both
        // buttons are disabled.
        if (GameController.Instance.gameHistory.Count > 1)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                historyPageControl.decreaseBtn.interactable = false;
                historyPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                historyPageControl.decreaseBtn.interactable = false;
                historyPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                historyPageControl.decreaseBtn.interactable = true;
                historyPageControl.increaseBtn.interactable = false;
            }
            else
            {
                historyPageControl.decreaseBtn.interactable = true;
                historyPageControl.increaseBtn.interactable = true;
            }
        }
        else
        {
            historyPageControl.decreaseBtn.interactable = false;
            historyPageControl.increaseBtn.interactable = false;
            historyPageControl.pageNumberTxt.text = "0";
        }
        // Runs after both branches above, so the label always ends up showing currentpageNumber.
        historyPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        historyPageControl.blocker.SetActive(false);
        // Rows are rebuilt before the view button is re-enabled, so the rows match the list when
        // the user can press it again.
        PrepareGameHistory();
        historyViewBtn.interactable = true;
    }

    /// <summary>
    /// Inserts a two-letter tag into the middle of a game id. The split index is length / 2, so
    /// "12345" becomes "12" + tag + "345". In a C# switch, default matches only when no other case
    /// label matches, whatever its position, so listed types get their own tag and all unlisted
    /// types share TC1's. Only the TC1 branch of PopulateGameHistory calls this.
    /// </summary>
    string addGameIDSeperator(string gID)
    {
        string returnGID = gID;
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
            default:
                {
                    int diviser = returnGID.Length / 2;
                    string sub1 = returnGID.Substring(0, diviser);
                    string sub2 = returnGID.Substring(diviser, returnGID.Length - diviser);
                    returnGID = sub1 + "TC" + sub2;
                    break;
                }
            case GameUtil.GameType.GameS2W1:
            case GameUtil.GameType.GameS2W2:
                {
                    int diviser = returnGID.Length / 2;
                    string sub1 = returnGID.Substring(0, diviser);
                    string sub2 = returnGID.Substring(diviser, returnGID.Length - diviser);
                    returnGID = sub1 + "SW" + sub2;
                    break;
                }
            case GameUtil.GameType.DOUBLE_CHANCE:
                {
                    int diviser = returnGID.Length / 2;
                    string sub1 = returnGID.Substring(0, diviser);
                    string sub2 = returnGID.Substring(diviser, returnGID.Length - diviser);
                    returnGID = sub1 + "DC" + sub2;
                    break;
                }
            case GameUtil.GameType.GameJJ1:
                {
                    int diviser = returnGID.Length / 2;
                    string sub1 = returnGID.Substring(0, diviser);
                    string sub2 = returnGID.Substring(diviser, returnGID.Length - diviser);
                    returnGID = sub1 + "JJ" + sub2;
                    break;
                }
            case GameUtil.GameType.Game16C:
                {
                    int diviser = returnGID.Length / 2;
                    string sub1 = returnGID.Substring(0, diviser);
                    string sub2 = returnGID.Substring(diviser, returnGID.Length - diviser);
                    returnGID = sub1 + "SC" + sub2;
                    break;
                }
            case GameUtil.GameType.RT1:
                {
                    int diviser = returnGID.Length / 2;
                    string sub1 = returnGID.Substring(0, diviser);
                    string sub2 = returnGID.Substring(diviser, returnGID.Length - diviser);
                    returnGID = sub1 + "RT" + sub2;
                    break;
                }
        }
        return returnGID;
    }

    /// <summary>
    /// In-place ascending bubble sort by numeric seat value. The same list object is returned.
    /// int.Parse throws a FormatException for non-numeric seats.
    /// </summary>
    public List<Bets> sort(List<Bets> unsortedList)
    {
        for (int i = 1; i <= unsortedList.Count; i++)
        {
            for (int j = 0; j < unsortedList.Count - i; j++)
            {
                if (int.Parse(unsortedList[j].seatNo) > int.Parse(unsortedList[j + 1].seatNo))
                {
                    Bets temp = unsortedList[j];
                    unsortedList[j] = unsortedList[j + 1];
                    unsortedList[j + 1] = temp;
                }
            }
        }
        return unsortedList;
    }
    /// <summary>
    /// In-place ascending bubble sort; the argument array itself is modified and returned. After
    /// pass i, the last i elements are final, which is why the inner bound shrinks each pass.
    /// </summary>
    public int[] bubblesort(int[] array)
    {
        for (int i = 1; i <= array.Length; i++)
        {
            for (int j = 0; j < array.Length - i; j++)
            {
                if (array[j] > array[j + 1])
                {
                    int temp = array[j];
                    array[j] = array[j + 1];
                    array[j + 1] = temp;
                }
            }
        }
        return array;
    }
    /// <summary>
    /// Opens the history tab and requests page 1 (offset 0) for the two calendar dates. The request
    /// runs through loadData, which rebuilds the rows. The useDate parameter is not read. The view
    /// button stays disabled until loadData finishes.
    /// </summary>
    public void OnHistoryPressed(bool useDate = false)
    {
        historyBtn.GetComponent<Image>().sprite = selectedHistory;
        ReportBtn.GetComponent<Image>().sprite = normalReport;
        // Resetting both calendars before reading their date values means the query uses whatever
        // dates Reset leaves behind, not a range chosen earlier.
        gameHistory0.Reset();
        gameHistory1.Reset();
        historyViewBtn.interactable = false;
        this.gameObject.SetActive(true);
        // Unity objects test false once destroyed or when left unassigned, so the interactable
        // change is skipped in those cases.
        if(ReportBtn)
        ReportBtn.interactable = true;
        // span is local today at midnight measured from the epoch DateTime built here. It is a
        // whole number of days, so TotalMilliseconds is a multiple of 86,400,000 (2 days give
        // 172800000). The value stays the same for the whole day.
        DateTime utc_0 = new DateTime(1970, 1, 1);
        DateTime now = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day);
        TimeSpan span = now - utc_0;
        if (UIManager.Instance.claimPrint == true)
        {
            claimPrintT.isOn = true;
        }
        else
        {
            claimPrintT.isOn = false;
        }
        if (UIManager.Instance.cancelPrint == true)
        {
            cancelPrintT.isOn = true;
        }
        else
        {
            cancelPrintT.isOn = false;
        }
        // Hides the first child of each calendar, which closes any open picker before the query
        // reads the dates.
        gameHistory0.transform.GetChild(0).gameObject.SetActive(false);
        gameHistory1.transform.GetChild(0).gameObject.SetActive(false);
        var fDate = gameHistory0.date;
        var tDate = gameHistory1.date;
        // A fresh history view always starts at page 1, offset 0.
        currentOffset = 0;
        currentpageNumber = 1;
        Debug.Log(fDate + " " + tDate);
        gameHistoryLoadingPanel.SetActive(true);

        string turl;
        // The "####" custom format prints the double as a whole number with no digits after the
        // point.
        string time = span.TotalMilliseconds.ToString("####");
        // Maps the game type to the game code sent in the query. GameS2W1 and GameS2W2 share a
        // code, DOUBLE_CHANCE and DCI1 share a code, and any unlisted type falls back to TC1's
        // code. This same mapping appears in viewResultPressed and ChangeResultPage, so all three
        // must change together.
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" 
                    + GameController.Instance.userName + "&game=TC1&fromDate=" 
                    + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.GameS2W1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.GameS2W2:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
            case GameUtil.GameType.DCI1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=DC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.AB1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=AB1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.GameJJ1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=JJ1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.Game16C:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=SC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.Game52C:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=FC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.RT1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=RT1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.ABC1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=ABC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.TFC1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=TFC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            default:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username="
                    + GameController.Instance.userName + "&game=TC1&fromDate=" + fDate + "&toDate=" + tDate +
                    "&time=" + time + "&offset=" + currentOffset;
                break;
        }
        
        // Any choice made through the AllHistory toggle is overwritten here, so the loaded page
        // shows every entry.
        showAllHistory = true;
        WWW url = new WWW(turl);
        StartCoroutine(loadData(url));
        // Runs in the same frame the request starts, so the history tab shows the loading panel
        // until loadData fills it.
        TabsActivate(false, false,true, false, false);
    }

    /// <summary>
    /// Re-queries one of two views. true reloads history page 1 for the chosen calendar range
    /// through loadData; false loads results for one chosen day through loadResult. Both disable
    /// their view button until the coroutine finishes.
    /// </summary>
    public void viewResultPressed(bool history)
    {
        if (history)
        {
            // Changing the date range invalidates the old paging position, so paging restarts at
            // page 1 and offset 0.
            currentOffset = 0;
            currentpageNumber = 1;
            historyViewBtn.interactable = false;
            gameHistoryLoadingPanel.SetActive(true);
            gameHistory0.transform.GetChild(0).gameObject.SetActive(false);
            gameHistory1.transform.GetChild(0).gameObject.SetActive(false);
            var fDate = gameHistory0.date;
            var tDate = gameHistory1.date;
            string url;
            DateTime utc_0 = new DateTime(1970, 1, 1);
            DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            TimeSpan span = now - utc_0;
            string time = span.TotalMilliseconds.ToString("####");
            switch (UIManager.Instance.gameType)
            {
                case GameUtil.GameType.TC1:
                    url = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=TC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameUtil.GameType.GameS2W1:
                    url = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameUtil.GameType.GameS2W2:
                    url = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                case GameUtil.GameType.DCI1:
                    url = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=DC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameUtil.GameType.AB1:
                    url = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=AB1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameUtil.GameType.GameJJ1:
                    url = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=JJ1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameUtil.GameType.Game16C:
                    url = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=SC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameUtil.GameType.Game52C:
                    url = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=FC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameUtil.GameType.RT1:
                    url = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=RT1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameUtil.GameType.ABC1:
                    url = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=ABC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                    break;
                case GameUtil.GameType.TFC1:
                    url = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=TFC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                    break;
                default:
                    url = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username="
                        + GameController.Instance.userName + "&game=TC1&fromDate=" + fDate + "&toDate=" + tDate +
                        "&time=" + time + "&offset=" + currentOffset;
                    break;
            }
            
            // Same as OnHistoryPressed: every entry is shown after the reload.
            showAllHistory = true;
            WWW turl = new WWW(url);
            StartCoroutine(loadData(turl));
        }
        else
        {
            // Results use the result calendar's single date as both fromDate and toDate, so the
            // query covers exactly one day.
            resultViewBtn.interactable = false;
            resultLoadingPanel.gameObject.SetActive(true);
            string tempDate = resultCalendar.date;
            resultCalendar.transform.GetChild(0).gameObject.SetActive(false);
            DateTime utc_0 = new DateTime(1970, 1, 1);
            DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            TimeSpan span = now - utc_0;
            string turl;
            string time = span.TotalMilliseconds.ToString("####");
            // The game-code mapping matches the history requests. Result queries go to the
            // listTodayGames path and carry no offset, because results are not paged.
            switch (UIManager.Instance.gameType)
            {
                case GameUtil.GameType.TC1:
                    turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=TC1&fromDate=" + tempDate + "&toDate=" + tempDate + "&time=" + time;
                    break;
                case GameUtil.GameType.GameS2W1:
                    turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + tempDate + "&toDate=" + tempDate + "&time=" + time;
                    break;
                case GameUtil.GameType.GameS2W2:
                    turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + tempDate + "&toDate=" + tempDate + "&time=" + time;
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                case GameUtil.GameType.DCI1:
                    turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=DC1&fromDate=" + tempDate + "&toDate=" + tempDate + "&time=" + time;
                    break;
                case GameUtil.GameType.AB1:
                    turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=AB1&fromDate=" + tempDate + "&toDate=" + tempDate + "&time=" + time;
                    break;
                case GameUtil.GameType.GameJJ1:
                    turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=JJ1&fromDate=" + tempDate + "&toDate=" + tempDate + "&time=" + time;
                    break;
                case GameUtil.GameType.Game16C:
                    turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=SC1&fromDate=" + tempDate + "&toDate=" + tempDate + "&time=" + time;
                    break;
                case GameUtil.GameType.Game52C:
                    turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=FC1&fromDate=" + tempDate + "&toDate=" + tempDate + "&time=" + time;
                    break;
                case GameUtil.GameType.RT1:
                    turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=RT1&fromDate=" + tempDate + "&toDate=" + tempDate + "&time=" + time;
                    break;
                case GameUtil.GameType.ABC1:
                    turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=ABC1&fromDate=" + tempDate + "&toDate=" + tempDate + "&time=" + time;
                    break;
                case GameUtil.GameType.TFC1:
                    turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=TFC1&fromDate=" + tempDate + "&toDate=" + tempDate + "&time=" + time;
                    break;
                default:
                    turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" +
                        GameController.Instance.userName + "&game=TC1&fromDate=" + tempDate + "&toDate=" + tempDate + "&time=" + time;
                    break;
            }
            WWW url = new WWW(turl);
            StartCoroutine(loadResult(url));
        }
    }

    /// <summary>
    /// Moves one page forward or back, then reloads that page through loadData with the current
    /// calendar range. The request is sent even when the bounds allow no move, which reloads the
    /// same page. The interactable states that loadData gives the page buttons are what stop
    /// presses beyond the first or last page.
    /// </summary>
    public void ChangeResultPage(bool increase)
    {
        DateTime utc_0 = new DateTime(1970, 1, 1);
        DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan span = now - utc_0;

        string fDate = gameHistory0.date;
        string tDate = gameHistory1.date;

        if (increase)
        {
            // Forward moves only while 0 < page < totalPages. For example, page 1 of 3 becomes
            // page 2 with offset 100.
            if (currentpageNumber < totalPages  && currentpageNumber> 0)
            {
                currentOffset += 100;
                currentpageNumber++;
            }
        }
        else
        {
            // Backward moves while 0 < page <= totalPages, lowering the offset by the same
            // 100-entry step.
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber--;

            }
        }
        string turl = string.Empty;
        string time = span.TotalMilliseconds.ToString("####");
        // The default label shares TC1's branch, so unlisted game types query with TC1's code.
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
            default:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username="
                        + GameController.Instance.userName + "&game=TC1&fromDate=" + fDate + "&toDate=" + tDate +
                        "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.GameS2W1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.GameS2W2:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=STW1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
            case GameUtil.GameType.DCI1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=DC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.AB1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=AB1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.GameJJ1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=JJ1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.Game16C:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=SC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.Game52C:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=FC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.RT1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=RT1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.ABC1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=ABC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
            case GameUtil.GameType.TFC1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=TFC1&fromDate=" + fDate + "&toDate=" + tDate + "&time=" + time + "&offset=" + currentOffset;
                break;
        }
        Debug.Log(turl);
        WWW url = new WWW(turl);
        StartCoroutine(loadData(url));
        // The blocker covers the page controls until loadData hides it again on success or on
        // error.
        historyPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Coroutine for the results tab. It waits for the request, then reads the response as a
    /// top-level JSON array. Each element's draw time, lucky number and bonus value become one
    /// ResultHistory row, and PrepareResultHistory then renders them.
    /// </summary>
    IEnumerator loadResult(WWW url)
    {
        while (!url.isDone)
            yield return null;
        Debug.Log(url.url);
        // On error the loading panel is hidden and the button re-enabled; the previous result rows
        // stay.
        if (!string.IsNullOrEmpty(url.error))
        {
            resultLoadingPanel.SetActive(false);
            resultViewBtn.interactable = true;
            yield break;
        }
        resulthistory.Clear();
        data = jsonData(url);
        JsonData json = JsonMapper.ToObject(data);
        for (int i = 0; i < json.Count; i++)
        {
            string drawTime = (string)json[i]["spinTime"];
            string LN = (string)json[i]["luckyNo"];
            int PSV = (int)json[i]["bonusSpinVal"];
            string psvstring;
            // A bonus value of 1 is shown as "N"; any other value n is shown as "nX", so 2 becomes
            // "2X".
            if (PSV == 1)
            {
                psvstring = "N";
            }
            else
            {
                psvstring = PSV + "X";
            }
            ResultHistory resulth = new ResultHistory(drawTime, LN, psvstring);
            resulthistory.Add(resulth);
        }
        PrepareResultHistory();
        resultViewBtn.interactable = true;
    }

    /// <summary>
    /// Opens the results tab and requests results without a date range, using the listTodayGames
    /// path. The calendar is reset first, so a later viewResultPressed(false) starts from its reset
    /// date.
    /// </summary>
    public void OnResultPressed()
    {
        resultCalendar.Reset();
        resultViewBtn.interactable = false;
        ReportBtn.interactable = true;
        resultLoadingPanel.SetActive(true);
        TabsActivate(false, false, false, false, true);
        string turl;
        DateTime utc_0 = new DateTime(1970, 1, 1);
        DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan span = now - utc_0;
        string time = span.TotalMilliseconds.ToString("####");
        // Same game-code mapping as the history requests, including the TC1 fallback for unlisted
        // types.
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" +
                    GameController.Instance.userName + "&game=TC1&time=" + time;
                break;
            case GameUtil.GameType.GameS2W1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" +
                    GameController.Instance.userName + "&game=STW1&time=" + time;
                break;
            case GameUtil.GameType.GameS2W2:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" +
                    GameController.Instance.userName + "&game=STW1&time=" + time;
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
            case GameUtil.GameType.DCI1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" +
                    GameController.Instance.userName + "&game=DC1&time=" + time;
                break;
            case GameUtil.GameType.AB1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" +
                    GameController.Instance.userName + "&game=AB1&time=" + time;
                break;
            case GameUtil.GameType.GameJJ1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" +
                    GameController.Instance.userName + "&game=JJ1&time=" + time;
                break;
            case GameUtil.GameType.Game16C:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" +
                    GameController.Instance.userName + "&game=SC1&time=" + time;
                break;
            case GameUtil.GameType.Game52C:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" +
                    GameController.Instance.userName + "&game=FC1&time=" + time;
                break;
            case GameUtil.GameType.RT1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" +
                    GameController.Instance.userName + "&game=RT1&time=" + time;
                break;
            case GameUtil.GameType.ABC1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" +
                    GameController.Instance.userName + "&game=ABC1&time=" + time;
                break;
            case GameUtil.GameType.TFC1:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" +
                    GameController.Instance.userName + "&game=TFC1&time=" + time;
                break;
            default:
                turl = "http://" + Constants.SERVER_IP + ":8045/gameserver/printerGameResultREST/listTodayGames?username=" +
                        GameController.Instance.userName + "&game=TC1&time=" + time;
                break;
        }
        // The request starts before the sprites change, so the results tab is already active while
        // loadResult waits.
        WWW url = new WWW(turl);
        StartCoroutine(loadResult(url));
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabPressedSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
    }

    /// <summary>
    /// Sends a claim request for the selected ticket only when it belongs to a finished game and is
    /// an unclaimed, uncancelled win. Otherwise it shows a status message: LAST_SPIN_CANT_CLAIM for
    /// the current spin, NO_RESULT when no lucky number is set, and INVALID_CLAIM in every other
    /// case. For example, a resulted ticket that won 0 gets INVALID_CLAIM.
    /// </summary>
    public void ClaimTicket()
    {
        if (!string.IsNullOrEmpty(selectedTicket))
        {
            GameController gameController = GameController.Instance;
            foreach (var gameHistory in gameController.gameHistory)
            {
                if (gameHistory.ticketId == int.Parse(selectedTicket))
                {
                    // A ticket whose gameId equals GameController.spinID belongs to the current
                    // spin and cannot be claimed yet.
                    if (gameHistory.gameId != gameController.spinID)
                    {
                        if (gameHistory.winChips > 0 && !gameHistory.claimed && !gameHistory.cancelled)
                        {
                            string ticketID = gameHistory.ticketId.ToString();

                            // The request carries the command name and the ticket id as a long,
                            // converted from the int id through its string form.
                            ISFSObject c_data = new SFSObject();
                            c_data.PutUtfString("cmd", "claim_ticket");
                            c_data.PutLong("ticket_id", Convert.ToInt64(ticketID));
                            SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", c_data);
                        }
                        else if (gameHistory.luckyNo == string.Empty)
                        {
                            // NO_RESULT is chosen only after the win check fails; a ticket with an
                            // empty luckyNo and positive winChips would take the claim branch
                            // instead.
                            UIManager.Instance.UpdateStatusMsg(Constants.NO_RESULT);
                        }
                        else
                        {
                            UIManager.Instance.UpdateStatusMsg(Constants.INVALID_CLAIM);
                        }
                    }
                    else
                    {
                        UIManager.Instance.UpdateStatusMsg(Constants.LAST_SPIN_CANT_CLAIM);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Gathers the ids of every unclaimed, uncancelled winning ticket in the loaded page into
    /// GameController.allClaimTickets. It then sends a bulk-claim request that carries only the
    /// from and to calendar dates. long.Parse throws a FormatException if either date string is not
    /// all digits.
    /// </summary>
    public void AllClaimTicket()
    {
        GameController gameController = GameController.Instance;
        // The list is cleared first, so it holds only tickets from the currently loaded history
        // page, not from other pages.
        gameController.allClaimTickets.Clear();
        foreach (var gameHistory in gameController.gameHistory)
        {
            if (gameHistory.winChips > 0 && !gameHistory.claimed && !gameHistory.cancelled)
            {
                gameController.allClaimTickets.Add(gameHistory.ticketId);
            }
        }
        Debug.Log(gameController.allClaimTickets.Count + " all claim length");
        long fdate = long.Parse(gameHistory0.date);
        long tdate = long.Parse(gameHistory1.date);
        Debug.Log(fdate + " " + tdate);

        // The server request is bounded by the date range, not by the collected ids.
        ISFSObject c_data = new SFSObject();
        c_data.PutUtfString("cmd", "claim_today_tickets");
        c_data.PutLong("from_date", fdate);
        c_data.PutLong("to_date", tdate);
        SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TODAY_TICKETS", c_data);
    }
    /// <summary>
    /// Reprints the selected ticket when printing is enabled in UIManager and the history list is
    /// not empty. Every entry with a matching ticket id is passed to printJob.CreateData as a
    /// REPRINT.
    /// </summary>
    public void PrintTicket()
    {
        if (!string.IsNullOrEmpty(selectedTicket))
        {
            if (UIManager.Instance.Print)
            {
                if (GameController.Instance.gameHistory.Count > 0)
                {
                    foreach (var gameHistory in GameController.Instance.gameHistory)
                    {
                        if (gameHistory.ticketId == int.Parse(selectedTicket))
                        {
                            UIManager.Instance.printJob.CreateData(gameHistory, PrinterComponents.PrintType.REPRINT, 0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Linear rescale of current into the 0..1 range of min..max; for example, 5 in 0..10 gives
    /// 0.5. Values outside the bounds give results below 0 or above 1. Equal bounds divide by zero,
    /// which for floats yields infinity or NaN rather than an exception.
    /// </summary>
    public static float Normalize(float current, float min, float max)
    {
        return (current - min) / (max - min);
    }
	/// <summary>
	/// Sends a delete request for the selected ticket only while it belongs to the current spin
	/// (gameId equals spinID). A ticket from any finished game shows TICKET_CANCEL_FAILED instead.
	/// </summary>
	public void DeleteTicket()
	{
		if (!string.IsNullOrEmpty(selectedTicket)) 
		{
			SFSObject sfsObject = new SFSObject ();
			GameController gameController = GameController.Instance;
			foreach (var gameHistory in gameController.gameHistory) {
				if (gameHistory.ticketId == int.Parse (selectedTicket)) {
					if (gameHistory.gameId == GameController.Instance.spinID) {
						
						// An int id always parses as a long, so ticketLong always receives the
						// ticket id here.
						long.TryParse(gameHistory.ticketId.ToString(),out ticketLong);
						sfsObject.PutLong ("ticket_id", ticketLong);
						sfsObject.PutUtfString("cmd", "delete");
						SFSConnect.Instance.SendExtensionRequest("PRINTER_DELETE", sfsObject);
					} 
					else 
					{
						UIManager.Instance.UpdateStatusMsg (Constants.TICKET_CANCEL_FAILED);
					}
				}
			}
		}
	}


    /// <summary>
    /// Entry point for opening the panel. For every game type it opens the history view: each
    /// branch ends by calling OnHistoryPressed, whose last TabsActivate call leaves only the
    /// history tab active. That happens even in branches that first activate the result tab.
    /// OnHistoryPressed also overwrites the history and report button sprites set here.
    /// </summary>
    public void OnInfoPressed()
    {
        // Unchecks the all-history toggle each time the panel opens. The toggle is hidden from
        // Start onward, and each history request sets showAllHistory back to true.
        allHistory.isOn = false;
        ReportBtn.interactable = true;
        // TC1 and every unlisted game type share the first branch, which also marks the pay button
        // as pressed.
        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.TC1:
            default:
                payBtn.GetComponent<Image>().sprite = TabPressedSprite;
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
				// GetComponent returns a null-equivalent object when the game object has no
				// TC1.Game component, so the info text is cleared only for that game.
				if (UIManager.Instance.game.GetComponent<TC1.Game>())
					UIManager.Instance.game.GetComponent<TC1.Game>().infoTextMsg.text=string.Empty;
                this.gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                betDetailsTab.SetActive(false);
                // Calling OnHistoryPressed resets both calendars and starts a fresh page-1
                // request.
                OnHistoryPressed();
                break;
            case GameUtil.GameType.GameJJ1:
            case GameUtil.GameType.DOUBLE_CHANCE:
            case GameUtil.GameType.GameS2W1:
            case GameUtil.GameType.GameS2W2:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabPressedSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                
                showAllHistory = true;
                this.gameObject.SetActive(true);
                TabsActivate(false, false,true,false,false);
                betDetailsTab.SetActive(false);
                OnHistoryPressed();
                break;

            // These branches activate the result tab for a moment, but the history tab replaces it
            // when OnHistoryPressed runs.
            case GameUtil.GameType.Game16C:
            case GameUtil.GameType.RT1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                this.gameObject.SetActive(true);
                TabsActivate(false, false,false,false,true);
                betDetailsTab.SetActive(false);
                showAllHistory = true;
                OnHistoryPressed();
                break;
            case GameUtil.GameType.ABC1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                this.gameObject.SetActive(true);
                TabsActivate(false, false,false,false,true);
                betDetailsTab.SetActive(false);
                showAllHistory = true;
                OnHistoryPressed();
                break;
            case GameUtil.GameType.TFC1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                this.gameObject.SetActive(true);
                TabsActivate(false, false, false, false, true);
                betDetailsTab.SetActive(false);
                showAllHistory = true;
                OnHistoryPressed();
                break;
            case GameUtil.GameType.AB1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                this.gameObject.SetActive(true);
                TabsActivate(false, false, false, false, true);
                betDetailsTab.SetActive(false);
                showAllHistory = true;
                OnHistoryPressed();
                break;
        }
    }

    /// <summary>
    /// Saves the claim and cancel print flags as 1 or 0 under two PlayerPrefs keys, then hides the
    /// panel. Hiding the panel triggers OnDisable, which resets both calendars.
    /// </summary>
    public void OnCloseInfoDialog()
    {
        if (UIManager.Instance.claimPrint == true)
        {
            PlayerPrefs.SetInt("NPLPGDcl", 1);
        }
        else
        {
            PlayerPrefs.SetInt("NPLPGDcl", 0);
        }
        if (UIManager.Instance.cancelPrint == true)
        {
            PlayerPrefs.SetInt("NPLPGDccl", 1);
        }
        else
        {
            PlayerPrefs.SetInt("NPLPGDccl", 0);
        }
		this.gameObject.SetActive (false);
    }

    /// <summary>
    /// Rebuilds the three pay-slip rows from UIManager.seatBetDict. Each seat's price is its chips
    /// times the multiplier that betPriceMap stores for the seat-string length. Slots are grouped
    /// into single, double and triple rows by that length and sorted numerically within each row.
    /// For example, seat "07" with 5 chips and a two-digit multiplier m costs 5m and lands in the
    /// double row before "10".
    /// </summary>
    void PreparePayslip()
    {
        // Old slots are destroyed first. Destroy runs at the end of the frame, so old and new
        // slots briefly share the containers.
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);

        LinkedList<TC1.PayslipSlot> singlePayslipSlot = new LinkedList<TC1.PayslipSlot>();
        LinkedList<TC1.PayslipSlot> doublePayslipSlot = new LinkedList<TC1.PayslipSlot>();
        LinkedList<TC1.PayslipSlot> triplePayslipSlot = new LinkedList<TC1.PayslipSlot>();

        GameController gc = GameController.Instance;
        Dictionary<string, int> betMap = UIManager.Instance.seatBetDict;
        int chip;
        int price;
        int priceM;
        foreach (var k in betMap.Keys)
        {
            chip = betMap[k];
            // The multiplier is looked up for every key, including keys whose length is not 1 to
            // 3, although those slots are never placed in a row.
            priceM = gc.betPriceMap[k.Length];
            price = (chip * priceM);
            TC1.PayslipSlot payslipSlot = new TC1.PayslipSlot(k, chip, price);
            switch (k.Length)
            {
                case 1:
                    singlePayslipSlot.AddLast(payslipSlot);
                    break;
                case 2:
                    doublePayslipSlot.AddLast(payslipSlot);
                    break;
                case 3:
                    triplePayslipSlot.AddLast(payslipSlot);
                    break;
            }
        }
        // Convert.ToInt32 orders seats numerically and throws a FormatException for a seat that is
        // not a number. orderby is a stable sort, so equal values keep their dictionary order.
        List<TC1.PayslipSlot> ls1 = (from t in singlePayslipSlot orderby Convert.ToInt32(t.seat) select t).ToList();
        List<TC1.PayslipSlot> ls2 = (from t in doublePayslipSlot orderby Convert.ToInt32(t.seat) select t).ToList();
        List<TC1.PayslipSlot> ls3 = (from t in triplePayslipSlot orderby Convert.ToInt32(t.seat) select t).ToList();
        PopulatePaySlip(ls1, 1);
        PopulatePaySlip(ls2, 2);
        PopulatePaySlip(ls3, 3);
    }

    /// <summary>
    /// Sets all five tab roots at once. The parameter order is rules, payCheck, history, report,
    /// result, so callers' fourth flag is report and fifth is result, even though result is
    /// assigned before report here.
    /// </summary>
    void TabsActivate(bool rules, bool payCheck, bool history, bool report, bool result)
    {
        rulesTab.SetActive(rules);
        payCheckTab.SetActive(payCheck);
        historyTab.SetActive(history);
        ResultTab.SetActive(result);
        reportTab.SetActive(report);
    }

    /// <summary>
    /// Destroys every slot under the container's content object. Destruction is deferred to the end
    /// of the frame, so the children still exist within the same frame.
    /// </summary>
    void ClearPayslip(GameObject payslipContainer)
    {
        foreach (Transform child in payslipContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// Clears and refills the results list from the resulthistory field, in response order.
    /// </summary>
    void PrepareResultHistory()
    {
        ClearResultHistory(resultCont);
        PopulateResultHistory(resulthistory);
    }
    private void ClearResultHistory(GameObject resultConstant)
    {
        foreach (Transform child in resultConstant.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// Clears and refills history rows from the shared GameController list, so rows always reflect
    /// the last successful loadData.
    /// </summary>
    void PrepareGameHistory()
    {
        ClearGameHistory(gameHistoryCont);
        PopulateGameHistory(GameController.Instance.gameHistory);
    }
    private void ClearGameHistory(GameObject gameHistoryContainer)
    {
        foreach (Transform child in gameHistoryContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// Opens the bet-details tab and lists the selected ticket's single, double, triple and group
    /// bets, one row per bet, in that order. The last history entry whose id string equals
    /// selectedTicket is used. If none matches, the tab stays open but empty, because it was
    /// cleared first.
    /// </summary>
    public void DetailsPressed()
    {
        betDetailsTab.SetActive(true);
        // Reuses the generic clear method on the details container, which has the same
        // GetChild(0).GetChild(0) layout.
        ClearGameHistory(betDetailsConstant);
        GameHistory detailsContent = null;
        foreach (var gameHistory in GameController.Instance.gameHistory)
        {
            if (gameHistory.ticketId.ToString() == selectedTicket)
            {
                detailsContent = gameHistory;
            }
        }
        // Returning here skips the sizing as well, so the content keeps the size from the previous
        // ticket.
        if (detailsContent == null)
            return;
        int rowItirator = 0;
        Vector2 gameHistItemSize = betDetailsConstant.transform.GetComponent<RectTransform>().sizeDelta;
        List<GameObject> betDetailsList = new List<GameObject>();
        // Content height is a fixed 45 units per bet row, independent of the row prefab's own
        // height.
        int totalEntryCount = detailsContent.BetS.Count + detailsContent.BetD.Count + detailsContent.BetT.Count + detailsContent.GroupBs.Count;
        betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(gameHistItemSize.x, 45*totalEntryCount);
        betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        foreach (var BetS in detailsContent.BetS)
        {
            var droppedJar = Instantiate(BetDetailsItem);
            droppedJar.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
            string temp = string.Empty;
            if (BetS.seatNo.Length == 1)
            {
                temp = "Single : ";
            }
            else if (BetS.seatNo.Length == 2)
            {
                temp = "Double : ";
            }
            else if (BetS.seatNo.Length == 3)
            {
                temp = "Triple :";
            }
            droppedJar.transform.GetChild(0).GetComponent<Text>().text = temp+BetS.seatNo;
            droppedJar.transform.GetChild(1).GetComponent<Text>().text = BetS.chips.ToString();
            droppedJar.transform.GetChild(2).GetComponent<Text>().text = BetS.prize.ToString();
            droppedJar.name = BetS.seatNo + "D";
            betDetailsList.Add(droppedJar);
            droppedJar.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            // Rows sit at x = 322 and y = -(row * h + row * 10 + 20), where h is the item height.
            // For example, with h = 40, row 0 sits at -20 and row 2 at -120. rowItirator carries
            // on across all four loops, so the bet types stack in one column.
            droppedJar.transform.localPosition = new Vector3(322, -(rowItirator * droppedJar.GetComponent<RectTransform>().sizeDelta.y + rowItirator * 10 + 20), 0);
            rowItirator += 1;
        }
        foreach (var BetD in detailsContent.BetD)
        {
            var droppedJar = Instantiate(BetDetailsItem);
            droppedJar.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
            string temp = string.Empty;
            if (BetD.seatNo.Length == 1)
            {
                temp = "Single : ";
            }
            else if (BetD.seatNo.Length == 2)
            {
                temp = "Double : ";
            }
            else if (BetD.seatNo.Length == 3)
            {
                temp = "Triple :";
            }
            droppedJar.transform.GetChild(0).GetComponent<Text>().text = temp + BetD.seatNo;
            droppedJar.transform.GetChild(1).GetComponent<Text>().text = BetD.chips.ToString();
            droppedJar.transform.GetChild(2).GetComponent<Text>().text = BetD.prize.ToString();
            droppedJar.name = BetD.seatNo + "D";
            betDetailsList.Add(droppedJar);
            droppedJar.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            droppedJar.transform.localPosition = new Vector3(322, -(rowItirator * droppedJar.GetComponent<RectTransform>().sizeDelta.y + rowItirator * 10 + 20), 0);
            rowItirator += 1;
        }
        foreach (var BetT in detailsContent.BetT)
        {
            var droppedJar = Instantiate(BetDetailsItem);
            droppedJar.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
            string temp = string.Empty;
            if (BetT.seatNo.Length == 1)
            {
                temp = "Single : ";
            }
            else if (BetT.seatNo.Length == 2)
            {
                temp = "Double : ";
            }
            else if (BetT.seatNo.Length == 3)
            {
                temp = "Triple :";
            }
            droppedJar.transform.GetChild(0).GetComponent<Text>().text = temp + BetT.seatNo;
            droppedJar.transform.GetChild(1).GetComponent<Text>().text = BetT.chips.ToString();
            droppedJar.transform.GetChild(2).GetComponent<Text>().text = BetT.prize.ToString();
            droppedJar.name = BetT.seatNo + "D";
            betDetailsList.Add(droppedJar);
            droppedJar.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            droppedJar.transform.localPosition = new Vector3(322, -(rowItirator * droppedJar.GetComponent<RectTransform>().sizeDelta.y + rowItirator * 10 + 20), 0);
            rowItirator += 1;
        }

        // Group-bet labels depend on the game type. Game types without a case here, such as
        // Game52C and ABC1, keep the label text from the prefab.
        foreach (var GroupBs in detailsContent.GroupBs)
        {
            var droppedJar = Instantiate(BetDetailsItem);
            droppedJar.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
            // GameJJ1, Game16C and TFC1 decode the seat through JJResultProcessTxt, so their group
            // seat strings must have at least two characters.
            switch (UIManager.Instance.gameType)
            {
                case GameUtil.GameType.GameJJ1:
                case GameUtil.GameType.Game16C:
                case GameUtil.GameType.TFC1:
                    droppedJar.transform.GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(GroupBs.seatNo);
                    break;
                case GameUtil.GameType.RT1:
                    droppedJar.transform.GetChild(0).GetComponent<Text>().text = RouletteGroupsName(GroupBs.groupID,GroupBs.seatNo);
                    break;
                case GameUtil.GameType.Game52C:
                    break;
                case GameUtil.GameType.ABC1:
                    break;
            }
            droppedJar.transform.GetChild(1).GetComponent<Text>().text = GroupBs.chips.ToString();
            droppedJar.transform.GetChild(2).GetComponent<Text>().text = GroupBs.prize.ToString();
            droppedJar.name = GroupBs.seatNo + "D";
            betDetailsList.Add(droppedJar);
            droppedJar.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            droppedJar.transform.localPosition = new Vector3(322, -(rowItirator * droppedJar.GetComponent<RectTransform>().sizeDelta.y + rowItirator * 10 + 20), 0);
            rowItirator += 1;
        }
    }
    /// <summary>
    /// Turns a roulette group id and its seat text into a display label. Unlisted groups are
    /// treated as a comma-separated seat list, with each "37" token shown as "00", so "1,2,37"
    /// becomes "1,2,00". R_GRP1 maps a single "37" the same way. The column and row groups keep the
    /// seat text, and the range, colour and parity groups get fixed labels.
    /// </summary>
    string RouletteGroupsName(string groupID, string seatNo)
    {
        string name = seatNo;
        switch (groupID)
        {
            // default can be written first in a C# switch; it still runs only when no case label
            // matches groupID.
            default:
                string[] numbers = seatNo.Split(',');
                for (int i=0;i<numbers.Length;i++)
                {
                    if (numbers[i] == "37") numbers[i] = "00";
                }
                name = string.Join(",", numbers);
                break;
            case "R_GRP1":
                if (seatNo == "37") name = "00";
                break;
            case "R_GRPC12":
                break;
            case "R_GRPR12":
                break;
            case "R_GRP1-18":
                name = "1 - 18";
                break;
            case "R_GRP19-36":
                name = "19 - 36";
                break;
            case "R_GRPR":
                name = "RED";
                break;
            case "R_GRPB":
                name = "BLACK";
                break;
            case "R_GRPO":
                name = "ODD";
                break;
            case "R_GRPE":
                name = "EVEN";
                break;
        }
        return name;
    }

    /// <summary>
    /// Fills one pay-slip row, chosen by section (1 single, 2 double, 3 triple). The content width
    /// is sized to 89 units per slot. Each slot is placed at x = 20 + col * (slotWidth + 10), y =
    /// -50, so with 89-unit slots the third slot (col 2) sits at x = 218.
    /// </summary>
    public void PopulatePaySlip(List<TC1.PayslipSlot> payslipSlots, int section)
    {
        int colIterator = 0;

        // Fixed slot size that sets only the content width and height; slot spacing uses the
        // prefab's own width.
        Vector2 payslipItemSize = new Vector2(89, 69);
        switch (section)
        {
            case 1:
                singlePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(payslipItemSize.x * payslipSlots.Count, payslipItemSize.y);
                break;
            case 2:
                doublePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(payslipItemSize.x * payslipSlots.Count, payslipItemSize.y);
                break;
            case 3:
                triplePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(payslipItemSize.x * payslipSlots.Count, payslipItemSize.y);
                break;
        }
        foreach (TC1.PayslipSlot ps in payslipSlots)
        {
            GameObject slot = null;
            switch (section)
            {
                case 1:
                    slot = Instantiate(paySlipSlotPrefab);
                    slot.transform.SetParent(singlePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
                case 2:
                    slot = Instantiate(paySlipSlotPrefab);
                    slot.transform.SetParent(doublePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
                case 3:
                    slot = Instantiate(paySlipSlotPrefab);
                    slot.transform.SetParent(triplePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
            }


            // Every game type takes the default branch, so the seat string is shown as-is.
            switch (UIManager.Instance.gameType)
            {
                default:
                    slot.transform.Find("NumberTxt").GetComponent<UnityEngine.UI.Text>().text = ps.seat;
                    break;
            }
            slot.transform.Find("BetTxt").GetComponent<UnityEngine.UI.Text>().text = ps.chip.ToString();
            slot.transform.Find("PrizeTxt").GetComponent<UnityEngine.UI.Text>().text = ps.winPrize.ToString();
            slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            slot.transform.localPosition = new Vector3(20 + colIterator * (slot.GetComponent<RectTransform>().sizeDelta.x) + colIterator * 10, -50, 0);
            colIterator += 1;
        }
    }
    /// <summary>
    /// Delegates the report contents to the Report component on reportTab, then shows only that
    /// tab. The report and history button sprites are swapped against each other, and GameS2W2
    /// plays its click sound.
    /// </summary>
    public void OnReportPressed()
    {
        historyBtn.GetComponent<Image>().sprite = normalHistory;
        ReportBtn.GetComponent<Image>().sprite = selectedReport;

        switch (UIManager.Instance.gameType)
        {
            case GameUtil.GameType.GameS2W2:
                AudioManager.Instance.PlayEffects(Effects.BUTTON_STW);
                break;
        }

        reportTab.GetComponent<Report>().OnReportPressed();
        TabsActivate(false, false, false, true,false);
    }
    /// <summary>
    /// Builds one row per history entry that passes the filter and sums the played, won, net and
    /// commission totals over those rows. Rows for the current spin show blanks and are left out of
    /// the totals. Row text depends on the game type: game id format, how the result is decoded,
    /// and whether commission is shown. Rows stack 10 units apart below the top.
    /// </summary>
    void PopulateGameHistory(List<GameHistory> gameHistoryList)
    {
        int rowItirator = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;
        // With an empty list all four action buttons are disabled. With a non-empty list, claim
        // and cancel keep whatever state GHClicked last gave them.
        if (gameHistoryList.Count == 0 )
        {
            allClaimButtonGH.interactable = false;
            claimButtonGH.interactable = false;
            detailsButtonGH.interactable = false;
            cancelButtonGH.interactable = false;
        }
        Vector2 gameHistItemSize = new Vector2(743, 70);
        Debug.Log("count: " + gameHistoryList.Count);
        // Content height assumes 70 units per entry for every entry in the list, including entries
        // the filter hides.
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().
            sizeDelta = new Vector2(gameHistItemSize.x, gameHistItemSize.y * gameHistoryList.Count);
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        GameController gC = GameController.Instance;
        // All-claim starts disabled and is re-enabled by any shown row that is an unclaimed,
        // uncancelled win.
        allClaimButtonGH.interactable = false;
        detailsButtonGH.interactable = false;
        if (gameHistoryList.Count > 0)
            detailsButtonGH.interactable = true;
        foreach (var gameHistory in gameHistoryList)
        {
            // && binds tighter than ||, so a row is shown when it is an uncancelled ticket of the
            // current spin, or an unclaimed, uncancelled nonzero win, or when showAllHistory is
            // true. Every history request sets showAllHistory to true, so in that case every entry
            // appears.
            if (gameHistory.gameId == GameController.Instance.spinID && !gameHistory.cancelled || !gameHistory.claimed && !gameHistory.cancelled && gameHistory.winChips != 0 || showAllHistory)
            {
                var droppedJar = Instantiate(gameHistoryPrefab);
                droppedJar.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);
                
                droppedJar.transform.Find("TicketID").GetComponent<Text>().text = gameHistory.ticketId.ToString();
                droppedJar.transform.Find("BetTxt").GetComponent<Text>().text = gameHistory.playedChips.ToString();

                // Game types without a case here, such as Game52C, get only the ticket id, bet and
                // ticket time, and contribute nothing to the totals.
                switch(UIManager.Instance.gameType)
                {
                    case GameUtil.GameType.TC1:
                        // Only TC1 shows the game id with the tag from addGameIDSeperator
                        // inserted; the other types show the raw id.
                        droppedJar.transform.Find("GameIdTxt").GetComponent<Text>().text = addGameIDSeperator(gameHistory.gameId);
                        // A ticket of the current spin has no result yet, so won, net, result and
                        // totals are skipped. Its claim column shows "NO" only when it was
                        // cancelled.
                        if (gameHistory.gameId == gC.spinID)
                        {
                            droppedJar.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gameHistory.cancelled)
                            {
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                            }
                            else
                            {
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            droppedJar.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistory.DrawTime;
                        }
                        else
                        {
                            // The won amount is shown even for cancelled tickets, but cancelled
                            // tickets are excluded from every total below.
                            droppedJar.transform.Find("WonTxt").GetComponent<Text>().text = gameHistory.winChips.ToString();
                            if (!gameHistory.cancelled)
                            {
                                playTotal += gameHistory.playedChips;
                                commTotal += gameHistory.comm;
                                droppedJar.transform.Find("CommTxt").GetComponent<Text>().text = gameHistory.comm.ToString();
                            }
                            if (gameHistory.winChips > 0 && !gameHistory.cancelled)
                            {
                                wonTotal += gameHistory.winChips;
                            }
                            if (!gameHistory.cancelled)
                            {
                                // Net per ticket is played minus won, from the operator's side.
                                // For example, 100 played and 30 won gives 70; 100 played and 250
                                // won gives -150.
                                int amount = gameHistory.playedChips - gameHistory.winChips;
                                endPTotal = endPTotal + amount;
                                droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = amount.ToString();
                                if (gameHistory.winChips == 0)
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                                }
                                else if (gameHistory.claimed == true)
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "YES";
                                }
                                else
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                                    // An unclaimed win that is shown is what enables the all-claim
                                    // button.
                                    allClaimButtonGH.interactable = true;
                                }
                                
                            }
                            else
                            {
                                droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                            }
                            // A bonus value of 1 shows " -N". Any other value shows " -<value>X"
                            // while hasBonus is true, so lucky number 7 with bonus 2 reads "7
                            // -2X".
                            if (gameHistory.bonusSpinVal == 1)
                            {
                                droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistory.luckyNo + " -N";
                            }
                            else
                            {
                                if (gameHistory.hasBonus)
                                {
                                    droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistory.luckyNo + " -" + gameHistory.bonusSpinVal + "X";
                                }
                                else
                                {
                                    droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistory.luckyNo + " -N";
                                }
                            }
                            droppedJar.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistory.DrawTime;
                        }
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                    case GameUtil.GameType.DCI1:
                    case GameUtil.GameType.AB1:
                        droppedJar.transform.Find("GameIdTxt").GetComponent<Text>().text = gameHistory.gameId;
                        if (gameHistory.gameId == gC.spinID)
                        {
                            droppedJar.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gameHistory.cancelled)
                            {
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                            }
                            else
                            {
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            droppedJar.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistory.DrawTime;
                        }
                        else
                        {
                            droppedJar.transform.Find("WonTxt").GetComponent<Text>().text = gameHistory.winChips.ToString();
                            if (!gameHistory.cancelled)
                            {
                                playTotal += gameHistory.playedChips;
                                commTotal += gameHistory.comm;
                                droppedJar.transform.Find("CommTxt").GetComponent<Text>().text = gameHistory.comm.ToString();
                            }
                            if (gameHistory.winChips > 0 && !gameHistory.cancelled)
                            {
                                wonTotal += gameHistory.winChips;
                            }
                            if (!gameHistory.cancelled)
                            {
                                int amount = gameHistory.playedChips - gameHistory.winChips;
                                endPTotal = endPTotal + amount;
                                droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = amount.ToString();
                                if (gameHistory.winChips == 0)
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                                }
                                else if (gameHistory.claimed == true)
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "YES";
                                }
                                else
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                            }
                            if (gameHistory.bonusSpinVal == 1)
                            {
                                droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistory.luckyNo + " -N";
                            }
                            else
                            {
                                if (gameHistory.hasBonus)
                                {
                                    droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistory.luckyNo + " -" + gameHistory.bonusSpinVal + "X";
                                }
                                else
                                {
                                    droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistory.luckyNo + " -N";
                                }
                            }
                            droppedJar.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistory.DrawTime;
                        }
                        break;
                    // The GameS2W1 and GameS2W2 branch neither shows nor totals commission, so
                    // commTotal stays 0 when only these rows are loaded.
                    case GameUtil.GameType.GameS2W1:
                    case GameUtil.GameType.GameS2W2:
                        droppedJar.transform.Find("GameIdTxt").GetComponent<Text>().text = gameHistory.gameId;
                        if (gameHistory.gameId == gC.spinID)
                        {
                            droppedJar.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gameHistory.cancelled)
                            {
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                            }
                            else
                            {
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            // Unlike the other game types, the draw time of a current-spin row is
                            // blanked here as well.
                            droppedJar.transform.Find("DrawTimeTxt").GetComponent<Text>().text = string.Empty;
                        }
                        else
                        {
                            droppedJar.transform.Find("WonTxt").GetComponent<Text>().text = gameHistory.winChips.ToString();
                            if (!gameHistory.cancelled)
                            {
                                playTotal += gameHistory.playedChips;
                            }
                            if (gameHistory.winChips > 0 && !gameHistory.cancelled)
                            {
                                wonTotal += gameHistory.winChips;
                            }
                            if (!gameHistory.cancelled)
                            {
                                int amount = gameHistory.playedChips - gameHistory.winChips;
                                endPTotal += amount;
                                droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = amount.ToString();
                                if (gameHistory.winChips == 0)
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                                }
                                else if (gameHistory.claimed == true)
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "YES";
                                }
                                else
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                            }
                            if (gameHistory.bonusSpinVal == 1)
                            {
                                droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistory.luckyNo + " -N";
                            }
                            else
                            {
                                if (gameHistory.hasBonus)
                                {
                                    droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistory.luckyNo + " -" + gameHistory.bonusSpinVal + "X";
                                }
                                else
                                {
                                    droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = gameHistory.luckyNo + " -N";
                                }
                            }
                            droppedJar.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistory.DrawTime;
                        }
                        break;
                    case GameUtil.GameType.GameJJ1:
                    case GameUtil.GameType.Game16C:
                        droppedJar.transform.Find("GameIdTxt").GetComponent<Text>().text = gameHistory.gameId;
                        if (gameHistory.gameId == gC.spinID)
                        {
                            droppedJar.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gameHistory.cancelled)
                            {
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                            }
                            else
                            {
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            droppedJar.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistory.DrawTime;
                        }
                        else
                        {
                            droppedJar.transform.Find("WonTxt").GetComponent<Text>().text = gameHistory.winChips.ToString();
                            if (!gameHistory.cancelled)
                            {
                                playTotal += gameHistory.playedChips;
                                commTotal += gameHistory.comm;
                                droppedJar.transform.Find("CommTxt").GetComponent<Text>().text = gameHistory.comm.ToString();
                            }
                            
                            if (gameHistory.winChips > 0 && !gameHistory.cancelled)
                            {
                                wonTotal += gameHistory.winChips;
                            }
                            if (!gameHistory.cancelled)
                            {
                                int amount = gameHistory.playedChips - gameHistory.winChips;
                                endPTotal = endPTotal + amount;
                                droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = amount.ToString();
                                if (gameHistory.winChips == 0)
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                                }
                                else if (gameHistory.claimed == true)
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "YES";
                                }
                                else
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                            }
                            if (gameHistory.bonusSpinVal == 1)
                            {
                                // GameJJ1 and Game16C results are decoded into rank and suit
                                // letters by JJResultProcessTxt, which reads two characters of
                                // luckyNo.
                                droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = JJResultProcessTxt(gameHistory.luckyNo) + " -N";
                            }
                            else
                            {
                                if (gameHistory.hasBonus)
                                {
                                    droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = JJResultProcessTxt(gameHistory.luckyNo) + " -" + gameHistory.bonusSpinVal + "X";
                                }
                                else
                                {
                                    droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = JJResultProcessTxt(gameHistory.luckyNo) + " -N";
                                }
                            }
                            droppedJar.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistory.DrawTime;
                        }
                        break;
                    case GameUtil.GameType.ABC1:
                         droppedJar.transform.Find("GameIdTxt").GetComponent<Text>().text = gameHistory.gameId;
                        if (gameHistory.gameId == gC.spinID)
                        {
                            droppedJar.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gameHistory.cancelled)
                            {
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                            }
                            else
                            {
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            droppedJar.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistory.DrawTime;
                        }
                        else
                        {
                            droppedJar.transform.Find("WonTxt").GetComponent<Text>().text = gameHistory.winChips.ToString();
                            if (!gameHistory.cancelled)
                            {
                                playTotal += gameHistory.playedChips;
                                commTotal += gameHistory.comm;
                                droppedJar.transform.Find("CommTxt").GetComponent<Text>().text = gameHistory.comm.ToString();
                            }
                            
                            if (gameHistory.winChips > 0 && !gameHistory.cancelled)
                            {
                                wonTotal += gameHistory.winChips;
                            }
                            if (!gameHistory.cancelled)
                            {
                                int amount = gameHistory.playedChips - gameHistory.winChips;
                                endPTotal = endPTotal + amount;
                                droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = amount.ToString();
                                if (gameHistory.winChips == 0)
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                                }
                                else if (gameHistory.claimed == true)
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "YES";
                                }
                                else
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                            }
                            if (gameHistory.bonusSpinVal == 1)
                            {
                                // ABC1 results are decoded by ABCResultProcessTxt, which needs at
                                // least three characters in luckyNo.
                                droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = ABCResultProcessTxt(gameHistory.luckyNo) + " -N";
                            }
                            else
                            {
                                if (gameHistory.hasBonus)
                                {
                                    droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = ABCResultProcessTxt(gameHistory.luckyNo) + " -" + gameHistory.bonusSpinVal + "X";
                                }
                                else
                                {
                                    droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = ABCResultProcessTxt(gameHistory.luckyNo) + " -N";
                                }
                            }
                            droppedJar.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistory.DrawTime;
                        }
                        break;
                    case GameUtil.GameType.TFC1:
                        droppedJar.transform.Find("GameIdTxt").GetComponent<Text>().text = gameHistory.gameId;
                        if (gameHistory.gameId == gC.spinID)
                        {
                            droppedJar.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gameHistory.cancelled)
                            {
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                            }
                            else
                            {
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            droppedJar.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistory.DrawTime;
                        }
                        else
                        {
                            droppedJar.transform.Find("WonTxt").GetComponent<Text>().text = gameHistory.winChips.ToString();
                            if (!gameHistory.cancelled)
                            {
                                playTotal += gameHistory.playedChips;
                                commTotal += gameHistory.comm;
                                droppedJar.transform.Find("CommTxt").GetComponent<Text>().text = gameHistory.comm.ToString();
                            }

                            if (gameHistory.winChips > 0 && !gameHistory.cancelled)
                            {
                                wonTotal += gameHistory.winChips;
                            }
                            if (!gameHistory.cancelled)
                            {
                                int amount = gameHistory.playedChips - gameHistory.winChips;
                                endPTotal = endPTotal + amount;
                                droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = amount.ToString();
                                if (gameHistory.winChips == 0)
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                                }
                                else if (gameHistory.claimed == true)
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "YES";
                                }
                                else
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                            }
                            if (gameHistory.bonusSpinVal == 1)
                            {
                                droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = JJResultProcessTxt(gameHistory.luckyNo) + " -N";
                            }
                            else
                            {
                                if (gameHistory.hasBonus)
                                {
                                    droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = JJResultProcessTxt(gameHistory.luckyNo) + " -" + gameHistory.bonusSpinVal + "X";
                                }
                                else
                                {
                                    droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = JJResultProcessTxt(gameHistory.luckyNo) + " -N";
                                }
                            }
                            droppedJar.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistory.DrawTime;
                        }
                        break;
                    case GameUtil.GameType.RT1:
                        droppedJar.transform.Find("GameIdTxt").GetComponent<Text>().text = gameHistory.gameId;
                        if (gameHistory.gameId == gC.spinID)
                        {
                            droppedJar.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                            droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                            if (gameHistory.cancelled)
                            {
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                            }
                            else
                            {
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                            }
                            droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            droppedJar.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistory.DrawTime;
                        }
                        else
                        {
                            droppedJar.transform.Find("WonTxt").GetComponent<Text>().text = gameHistory.winChips.ToString();
                            if (!gameHistory.cancelled)
                            {
                                playTotal += gameHistory.playedChips;
                            commTotal += gameHistory.comm;
                                droppedJar.transform.Find("CommTxt").GetComponent<Text>().text = gameHistory.comm.ToString();
                            }
                            
                            if (gameHistory.winChips > 0 && !gameHistory.cancelled)
                            {
                                wonTotal += gameHistory.winChips;
                            }
                            if (!gameHistory.cancelled)
                            {
                                int amount = gameHistory.playedChips - gameHistory.winChips;
                                endPTotal = endPTotal + amount;
                                droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = amount.ToString();
                                if (gameHistory.winChips == 0)
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                                }
                                else if (gameHistory.claimed == true)
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "YES";
                                }
                                else
                                {
                                    droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                droppedJar.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                                droppedJar.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO";
                            }
                            if (gameHistory.bonusSpinVal == 1)
                            {
                                // RT1 shows a lucky number of "37" as "00", the same mapping
                                // RouletteGroupsName uses for seats.
                                droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = (gameHistory.luckyNo == "37" ? "00" : gameHistory.luckyNo) + " -N";
                            }
                            else
                            {
                                if (gameHistory.hasBonus)
                                {
                                    droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = (gameHistory.luckyNo == "37" ? "00" : gameHistory.luckyNo) + " -" + gameHistory.bonusSpinVal + "X";
                                }
                                else
                                {
                                    droppedJar.transform.Find("ResultTxt").GetComponent<Text>().text = (gameHistory.luckyNo == "37" ? "00" : gameHistory.luckyNo) + " -N";
                                }
                            }
                            droppedJar.transform.Find("DrawTimeTxt").GetComponent<Text>().text = gameHistory.DrawTime;
                        }
                        break;
                }
                // Ticket time, name and position are set for every shown row whatever the game
                // type; the row name is the ticket id.
                droppedJar.transform.Find("TicketTimeTxt").GetComponent<Text>().text = gameHistory.ticketTime;
                droppedJar.name = gameHistory.ticketId.ToString();
                droppedJar.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

                // Rows are placed at y = -(row * h + row * 10), so with a 70-unit row height the
                // third row (row 2) sits at -160. Only shown rows advance rowItirator, so filtered
                // entries leave no gaps.
                droppedJar.transform.localPosition = new Vector3(0, -(rowItirator * droppedJar.GetComponent<RectTransform>().sizeDelta.y + rowItirator * 10), 0);
                rowItirator += 1;
            }
        }
        // The totals cover only the rows shown in this page, not the full date range across other
        // pages.
        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        commTotalTxt.text = commTotal.ToString();
        gameHistoryLoadingPanel.SetActive(false);
    }
    /// <summary>
    /// Decodes an ABC1 result string. The first digit picks the side (0 ANDAR, 1 BAHAR), the second
    /// digit picks the suit (0 H, 1 S, 2 D, 3 C), and the rest is the rank. For example, "0312" is
    /// side 0, suit C, rank "12" shown as K, giving "ANDAR CK". A non-digit first character makes
    /// int.Parse throw.
    /// </summary>
    string ABCResultProcessTxt(string data)
    {
        string rank = string.Empty;
        string suit = string.Empty;
        string resultVal = string.Empty;
        int sideSelect = int.Parse(data.Substring(0, 1));
        string suitDigit = data.Substring(1, 1);
        string rankDigit = data.Substring(2, 1);
        switch (sideSelect)
        {
            case 0:
                resultVal = "ANDAR";
                break;
            case 1:
                resultVal = "BAHAR";
                break;
        }
        // A four-character string has a two-digit rank at positions 2 and 3; otherwise the rank is
        // the single digit at position 2.
        if (data.Length == 4)
            rankDigit = data.Substring(2, 2);
        switch (suitDigit)
        {
            case "0":
                suit = "H";
                break;
            case "1":
                suit = "S";
                break;
            case "2":
                suit = "D";
                break;
            case "3":
                suit = "C";
                break;
        }
        // Rank codes 0, 10, 11 and 12 become A, J, Q and K; any other code is shown as its digits.
        switch (rankDigit)
        {
            case "0":
                rank = "A";
                break;
            case "10":
                rank = "J";
                break;
            case "11":
                rank = "Q";
                break;
            case "12":
                rank = "K";
                break;
            default:
                rank = rankDigit;
                break;
        }
        return resultVal + " " + suit + rank;
    }
    /// <summary>
    /// Decodes a two-character card code into rank and suit letters. The rank table depends on the
    /// game type: GameJJ1 has three ranks, Game16C four and TFC1 six. For example, "31" under
    /// Game16C gives "KS" and "02" under GameJJ1 gives "JD". Other game types and unknown digits
    /// contribute an empty string for that part.
    /// </summary>
    string JJResultProcessTxt(string data)
    {
        string rank = string.Empty;
        string suit = string.Empty;
        switch(UIManager.Instance.gameType)
        {
            case GameUtil.GameType.GameJJ1:
                switch (data.Substring(0, 1))
                {
                    case "0":
                        rank = "J";
                        break;
                    case "1":
                        rank = "Q";
                        break;
                    case "2":
                        rank = "K";
                        break;
                }
                break;
            case GameUtil.GameType.Game16C:
                switch (data.Substring(0, 1))
                {
                    case "0":
                        rank = "A";
                        break;
                    case "1":
                        rank = "J";
                        break;
                    case "2":
                        rank = "Q";
                        break;
                    case "3":
                        rank = "K";
                        break;
                }
                break;
            case GameUtil.GameType.TFC1:
                switch (data.Substring(0, 1))
                {
                    case "0":
                        rank = "A";
                        break;
                    case "1":
                        rank = "K";
                        break;
                    case "2":
                        rank = "Q";
                        break;
                    case "3":
                        rank = "J";
                        break;
                    case "4":
                        rank = "10";
                        break;
                    case "5":
                        rank = "9";
                        break;
                }
                break;
        }
        // The suit table (0 H, 1 S, 2 D, 3 C) is shared by every game type and matches the one in
        // ABCResultProcessTxt.
        switch (data.Substring(1, 1))
        {
            case "0":
                suit = "H";
                break;
            case "1":
                suit = "S";
                break;
            case "2":
                suit = "D";
                break;
            case "3":
                suit = "C";
                break;
        }
        return rank + suit;
    }
    /// <summary>
    /// Returns the sprite from resultImages whose name equals the decoded rank and suit, such as
    /// "KS". Only two-character input is decoded; any other length returns null. Only
    /// PopulateResultHistory calls this, and only for GameJJ1.
    /// </summary>
    Sprite JJResultProcess(string resultData)
    {
        Sprite returnImg = null;
        if (resultData.Length == 2)
        {
            string rank = string.Empty;
            string suit = string.Empty;
            switch (UIManager.Instance.gameType)
            {
                case GameUtil.GameType.GameJJ1:
                    switch (resultData.Substring(0, 1))
                    {
                        case "0":
                            rank = "J";
                            break;
                        case "1":
                            rank = "Q";
                            break;
                        case "2":
                            rank = "K";
                            break;
                    }
                    break;
                case GameUtil.GameType.Game16C:
                    switch (resultData.Substring(0, 1))
                    {
                        case "0":
                            rank = "A";
                            break;
                        case "1":
                            rank = "J";
                            break;
                        case "2":
                            rank = "Q";
                            break;
                        case "3":
                            rank = "K";
                            break;
                    }
                    break;
            }
            switch (resultData.Substring(1, 1))
            {
                case "0":
                    suit = "H";
                    break;
                case "1":
                    suit = "S";
                    break;
                case "2":
                    suit = "D";
                    break;
                case "3":
                    suit = "C";
                    break;
            }
            // The loop does not stop at the first match, so if several sprites share a name the
            // last one wins. No match returns null.
            foreach (var img in resultImages)
            {
                if (img.name == rank + suit)
                {
                    returnImg = img;
                }
            }
        }
        return returnImg;
    }
    /// <summary>
    /// Sprites searched by name in JJResultProcess. The names must follow the rank-then-suit form,
    /// for example "QH".
    /// </summary>
    public Sprite[] resultImages;
    /// <summary>
    /// Keeps characters 0 to 8, drops the character at index 9, and puts characters 10 to 14 on a
    /// new line. For example, "ABCDEFGHI_JKLMN" becomes "ABCDEFGHI" and "JKLMN" on two lines. Input
    /// shorter than 15 characters makes Substring throw an ArgumentOutOfRangeException.
    /// </summary>
    public string timeTxtDivider(string data)
    {
        string temp = data;
        string temp1 = temp.Substring(0, 9);
        string temp2 = temp.Substring(10, 5);
        temp = temp1 + "\n" + temp2;
        return temp;

    }
    /// <summary>
    /// Builds one row per result, sizing the content at 70 units per row and stacking rows 10 units
    /// apart. It hides the results loading panel when done.
    /// </summary>
    void PopulateResultHistory(List<ResultHistory> resultHis)
    {
        int rowItirator = 0;
        Vector2 resultHistItemSize = new Vector2(743, 70);
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().
            sizeDelta = new Vector2(resultHistItemSize.x, resultHistItemSize.y * resultHis.Count);
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        // The loop variable has the same name as the resulthistory field and hides it inside the
        // loop, so references here use the list passed in.
        foreach (var resulthistory in resultHis)
        {
            var droppedJar = Instantiate(resultPrefab);
            droppedJar.transform.SetParent(resultCont.transform.GetChild(0).GetChild(0), false);

            droppedJar.transform.Find("Time").GetComponent<Text>().text = resulthistory.date;
            // GameJJ1 shows the card sprite and clears the text beside it; every other game type
            // writes the result text directly onto the "Result" child.
            switch (UIManager.Instance.gameType)
            {
                case GameUtil.GameType.GameJJ1:
                    droppedJar.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(resulthistory.result);
                    droppedJar.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
                default:
                    droppedJar.transform.Find("Result").GetComponent<Text>().text = resulthistory.result;
                    break;
            }
            // Rows are named by position with an "R" suffix, for example "0R" for the first row.
            droppedJar.name = rowItirator + "R";
            droppedJar.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            droppedJar.transform.localPosition = new Vector3(0, -(rowItirator * droppedJar.GetComponent<RectTransform>().sizeDelta.y + rowItirator * 10), 0);
            rowItirator += 1;
        }
        resultLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Runs whenever the panel is hidden, including through OnCloseInfoDialog and Init, so the
    /// calendars are reset before the panel is next opened.
    /// </summary>
    void OnDisable()
    {
        gameHistory0.Reset();
        gameHistory1.Reset();
    }


    /// <summary>
    /// Destroys the pay-slip slots and history rows; the result and bet-details contents are not
    /// cleared here.
    /// </summary>
    void OnDestroy()
    {
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        ClearGameHistory(gameHistoryCont);

    }

    /// <summary>
    /// Shows or hides the panel directly; hiding it runs OnDisable and resets both calendars.
    /// </summary>
    internal void EnablePanel(bool v) {
        this.gameObject.SetActive(v);
    }
}
