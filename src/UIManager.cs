using Aptitude;
using DC1;
using FC1;
using JJ1;
using RT1;
using SC1;
using STW1;
using STW2;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using TC1;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour {

    public bool calculateReportFromGameHistory;
    private string currentGameID;
    private GameUtil.GameCentre gc;

    private static UIManager uiManager;

    private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    static extern int GetWindowThreadProcessId(HandleRef handle, out int processId);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr extraData);

    [DllImport("user32.dll")]
    static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

    [DllImport("user32.dll")]
    static extern IntPtr GetActiveWindow();

    public static UIManager Instance {
        get {
            if (uiManager == null) {
                uiManager = FindObjectOfType<UIManager>();
            }
            return uiManager;
        }
    }

    public GameObject frontPanel;
    public Header header;
    public GameObject login;
    public GameObject lobby;
    public GameObject gameLoader;
    public GameObject passwordDialog;
    public GameObject lobbyTab;
    public Text lobbyText;
    public GameObject tripleChanceTab;
    public Text GameNameTxt;
    public Sprite tabEnableSprite, tabDisableSprite;
    public Sprite pwdDisable, pwdEnable;
    public GameObject keyBtn;
    public GameObject retryConPanel;
    public GameObject networkErrorPanel;
    public GameObject signupPanel;
    public GameObject winParticlePrefab;
    [HideInInspector]
    public GameObject section1WinPS;
    [HideInInspector]
    public GameObject section2WinPS;
    [HideInInspector]
    public GameObject section3WinPS;
    public Texture2D cursor;
    public GameUtil.GameType gameType { get; set; }
    [HideInInspector]
    public GameObject game;
    public GameObject bulletinBoard;
    public GameObject updateDialog;
    public bool rememberMe, GameActive;
    public GameUtil.InputType inputType;
    public int curChip {
        get {
            return gc.curChip;
        }

        set {
            gc.curChip = value;
        }
    }
          
    public Dictionary<string, int> seatBetDict {
        get {
            
            return gc.seatBetDict;
        }

        set {
            gc.seatBetDict = value;
        }
    }
    
    public Dictionary<string, int> groupBetDict {
        get {
            return gc.groupBetDict;
        }

        set {
            gc.groupBetDict = value;
        }
    }
    
    public GameObject insuffBalanceBox {
        get {
            GameObject obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().insuffBalanceBox;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().insuffBalanceBox;
                        break;
                }
            }
            return obj;
        }
    }
    public GameObject insuffBalanceBoxR {
        get {
            GameObject obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().insuffBalanceBoxR;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().insuffBalanceBoxR;
                        break;
                }
            }
            return obj;
        }
    }
    internal void UpdateTotalBalanceGroupJJ() {
        switch (gameType) {
            case GameUtil.GameType.GameJJ1:
                game.GetComponent<JJ1.GameJoker>().UpdateTotalBalanceGroup();
                break;
            case GameUtil.GameType.Game16C:
                game.GetComponent<GameJoker16C>().UpdateTotalBalanceGroup();
                break;
            case GameUtil.GameType.Game52C:
                game.GetComponent<Game52C>().UpdateTotalBalanceGroup();
                break;
        }
    }
    public GameObject betSlotInfoUI {
        get {
            GameObject obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().betSlotInfoUI;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().betSlotInfoUI;
                        break;
                }
            }
            return obj;
        }
    }
    public GameObject betSlotInfoRUI {
        get {
            GameObject obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().betSlotInfoRUI;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().betSlotInfoRUI;
                        break;
                }
            }
            return obj;
        }
    }

   
    public Sprite redImg {
        get {
            Sprite obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().redImg;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().redImg;
                        break;
                }
            }
            return obj;
        }
    }
    public Sprite greenImg {
        get {
            Sprite obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().greenImg;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().greenImg;
                        break;
                }
            }
            return obj;
        }
    }

    
    public Sprite redSelectedImg {
        get {
            Sprite obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().redSelectedImg;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().redSelectedImg;
                        break;
                }
            }
            return obj;
        }
    }
    public Sprite greenSelectedImg {
        get {
            Sprite obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().greenSelectedImg;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().greenSelectedImg;
                        break;
                }
            }
            return obj;
        }
    }
    public Sprite wonImg {
        get {
            Sprite obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().wonImg;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().wonImg;
                        break;
                }
            }
            return obj;
        }
    }
    
    public GameObject totalPlayInfoUI {
        get {
            GameObject obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().totalPlayInfoUI;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().totalPlayInfoUI;
                        break;
                }
            }
            return obj;
        }
    }
    public GameObject totalPlayInfoRUI {
        get {
            GameObject obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().totalPlayInfoRUI;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().totalPlayInfoRUI;
                        break;
                }
            }
            return obj;
        }
    }

    public GameObject wheel {
        get {
            GameObject obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().wheel;
                        break;
                    case GameUtil.GameType.GameS2W1:
                        obj = game.GetComponent<STW1.GameSpin>().wheel;
                        break;
                    case GameUtil.GameType.GameS2W2:
                        obj = game.GetComponent<STW2.GameSpin>().wheel;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().wheel;
                        break;
                    case GameUtil.GameType.GameJJ1:
                        obj = game.GetComponent<GameJoker>().wheel;
                        break;
                    case GameUtil.GameType.Game16C:
                        obj = game.GetComponent<GameJoker16C>().wheel;
                        break;
                    case GameUtil.GameType.Game52C:
                        obj = game.GetComponent<Game52C>().wheel;
                        break;
                    case GameUtil.GameType.RT1:
                        obj = game.GetComponent<GameR>().wheel;
                        break;
                }
            }
            return obj;
        }
    }

    public GameObject infoPanel {
        get {
            GameObject obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().infoPanel;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().infoPanel;
                        break;
                    case GameUtil.GameType.GameS2W1:
                        obj = game.GetComponent<STW1.GameSpin>().infoPanel;
                        break;
                    case GameUtil.GameType.GameS2W2:
                        obj = game.GetComponent<STW2.GameSpin>().infoPanel;
                        break;
                    case GameUtil.GameType.GameJJ1:
                        obj = game.GetComponent<GameJoker>().infoPanel;
                        break;
                    case GameUtil.GameType.Game16C:
                        obj = game.GetComponent<GameJoker16C>().infoPanel;
                        break;
                    case GameUtil.GameType.Game52C:
                        obj = game.GetComponent<Game52C>().infoPanel;
                        break;
                    case GameUtil.GameType.RT1:
                        obj = game.GetComponent<GameR>().infoPanel;
                        break;
                    case GameUtil.GameType.ABC1:
                        obj = game.GetComponent<ABC1.GameAB>().infoPanel.gameObject;
                        break;
                    case GameUtil.GameType.TFC1:
                        obj = game.GetComponent<TFC1.GameTFC>().infoPanel.gameObject;
                        break;
                    case GameUtil.GameType.DCI1:
                        obj = game.GetComponent<DCI1.GameDCI>().infoPanel.gameObject;
                        break;
                    case GameUtil.GameType.AB1:
                        obj = game.GetComponent<AB1.GameDC_AB>().infoPanel.gameObject;
                        break;
                }
            }
            return obj;
        }
    }
    
    public GameObject[] selectedChip {
        get {
            GameObject[] obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().selectedChip;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().selectedChip;
                        break;
                    case GameUtil.GameType.GameS2W1:
                        obj = game.GetComponent<STW1.GameSpin>().selectedChip;
                        break;
                    case GameUtil.GameType.GameS2W2:
                        obj = game.GetComponent<STW2.GameSpin>().selectedChip;
                        break;
                    case GameUtil.GameType.GameJJ1:
                        obj = game.GetComponent<GameJoker>().selectedChip;
                        break;
                    case GameUtil.GameType.Game16C:
                        obj = game.GetComponent<GameJoker16C>().selectedChip;
                        break;
                    case GameUtil.GameType.Game52C:
                        obj = game.GetComponent<Game52C>().selectedChip;
                        break;
                    case GameUtil.GameType.RT1:
                        obj = game.GetComponent<GameR>().selectedChip;
                        break;
                }
            }
            return obj;
        }
    }

    public void SwitchDouble(bool s) {
        if (game != null) {
            switch (gameType) {
                case GameUtil.GameType.TC1:
                    game.GetComponent<TC1.Game>().SwitchDoubleBtn(s);
                    break;
                case GameUtil.GameType.GameJJ1:
                    game.GetComponent<GameJoker>().SwitchDoubleBtn(s);
                    break;
            }
        }
    }

    public GameObject betChipPrefab {
        get {
            return game.GetComponent<GameR>().betChipPrefab;
        }
    }

    public bool startG {
        get {
            return game.GetComponent<GameR>().startG;
        }
        set {
            game.GetComponent<GameR>().startG = value;
        }
    }

    public void ClaimTicket(string data) {
        long ticketId;
        if (long.TryParse(data, out ticketId)) {
            Sfs2X.Entities.Data.SFSObject sfsObject = new Sfs2X.Entities.Data.SFSObject();
            sfsObject.PutLong("game_id", long.Parse(GameController.Instance.spinID));
            sfsObject.PutLong("ticket_id", ticketId);
            sfsObject.PutUtfString("cmd", "claim_ticket");
            SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", sfsObject);
        } else {
            UpdateStatusMsg(Constants.INVALID_CLAIM);
        }
    }

    public Transform buttonContainer {
        get {
            return game.GetComponent<GameR>().buttonContainer;
        }
    }

    public Transform leftButtonContainer {
        get {
            return game.GetComponent<GameR>().leftButtonContainer;
        }
    }

    public Transform midButtonContainer {
        get {
            return game.GetComponent<GameR>().midButtonContainer;
        }
    }

    public Transform rightButtonContainer {
        get {
            return game.GetComponent<GameR>().rightButtonContainer;
        }
    }

    internal Sprite normalSpriteJJ {
        get {
            Sprite obj = null;
            switch (gameType) {
                case GameUtil.GameType.GameJJ1:
                    obj = game.GetComponent<GameJoker>().normalSprite;
                    break;
                case GameUtil.GameType.Game16C:
                    obj = game.GetComponent<GameJoker16C>().normalSprite;
                    break;
            }
            return obj;
        }
    }

    public GameObject winMarker {
        get {
            return game.GetComponent<GameR>().winMarker;
        }
    }

    public void SplitIndicatorTxtUpdate (string split2) {
        if (game) {
            game.GetComponent<GameR>().SplitIndicatorTxtUpdate(split2);
        }
     }


    public GameObject highlight {
        get {
            GameObject obj = null;
            if (game != null) {
                switch (gameType) {
                    case GameUtil.GameType.TC1:
                        obj = game.GetComponent<TC1.Game>().highlight;
                        break;
                    case GameUtil.GameType.GameS2W1:
                        obj = game.GetComponent<STW1.GameSpin>().highlight;
                        break;
                    case GameUtil.GameType.GameS2W2:
                        obj = game.GetComponent<STW2.GameSpin>().highlight;
                        break;
                    case GameUtil.GameType.DOUBLE_CHANCE:
                        obj = game.GetComponent<GameDC>().highlight;
                        break;
                    case GameUtil.GameType.GameJJ1:
                        obj = game.GetComponent<GameJoker>().highlight;
                        break;
                    case GameUtil.GameType.Game16C:
                        obj = game.GetComponent<GameJoker16C>().highlight;
                        break;
                    case GameUtil.GameType.Game52C:
                        obj = game.GetComponent<Game52C>().highlight;
                        break;
                }
            }
            return obj;
        }
    }

    public void OnMinimizeButtonClick() {
        
        ShowWindow(GetActiveWindow(), 2);
    }

    public bool cancelPrint, claimPrint, autoClaim;

    public PrinterComponents.PrinterJob printJob;
    
    AsyncOperation sceneLoadAsync;

    private void Awake() {
        
#if UNITY_EDITOR
        dataPath = Application.dataPath + "/Data.json";
#else
        dataPath = Application.dataPath + "/Data.json";
#endif
        Init();
    }

    public GameObject alertDialog,popUpMsg;

    string dataPath;
    public Text[] gameVersion;
    public Toggle rememberMeT;

    public void Init() {
        header.gameObject.SetActive(false);
        passwordDialog.SetActive(false);
        gameLoader.SetActive(false);
        signupPanel.GetComponent<Signup>().Init();
        updateDialog.SetActive(false);
        login.GetComponent<Login>().rememberMe.isOn = false;
        rememberMe = false;

        LoadUser();

        section1WinPS = Instantiate(winParticlePrefab);
        section2WinPS = Instantiate(winParticlePrefab);
        section3WinPS = Instantiate(winParticlePrefab);

        section1WinPS.SetActive(false);
        section2WinPS.SetActive(false);
        section3WinPS.SetActive(false);

        LoadGameDetails();
    }

    void UpdateGameVersion() {
        foreach (var item in gameVersion) {
            item.text = "V "+Application.version;
        }
    }

  

    void Start () {
        UpdateGameVersion();

        AssetLoader.Instance.onDownloadSuccess += OnDownloadSuccess;
    }

    public void LoadGameDetails() {
        if (PlayerPrefs.HasKey("NPLPGDcl")) {
            if (PlayerPrefs.GetInt("NPLPGDcl") == 0) {
                claimPrint = false;
            } else {
                claimPrint = true;
            }
        } else {
            PlayerPrefs.SetInt("NPLPGDcl", 1);
            claimPrint = true;
        }

        if (PlayerPrefs.HasKey("NPLPGDccl")) {
            if (PlayerPrefs.GetInt("NPLPGDccl") == 0) {
                cancelPrint = false;
            } else {
                cancelPrint = true;
            }
        } else {
            PlayerPrefs.SetInt("NPLPGDccl", 1);
            cancelPrint = true;
        }

        if (PlayerPrefs.HasKey("NPLPGDP")) {
            if (PlayerPrefs.GetInt("NPLPGDP") == 0) {
                Print = false;
            } else {
                Print = true;
            }
        } else {
            PlayerPrefs.SetInt("NPLPGDP", 1);
            Print = true;
        }       
    }

    public void SaveUser() {

        LoginController loginController = GameObject.Find("Main Camera").GetComponent<LoginController>();

        string data = loginController.nameInput.text + "," + (rememberMe ? loginController.passInput.text : string.Empty) + "," + (rememberMe ? "1" : "0");
        Debug.Log("Saving Data : " + loginController.nameInput.text);

        PlayerPrefs.SetString(Application.identifier + Application.version, data);
    }

    public void LoadUser() {
        Debug.Log(Application.identifier + Application.version);
        if (PlayerPrefs.HasKey(Application.identifier + Application.version)) {
            LoginController loginController = GameObject.Find("Main Camera").GetComponent<LoginController>();
            string data = PlayerPrefs.GetString(Application.identifier + Application.version);
            string[] result = data.Split(',');
            bool remembered = result[result.Length - 1] == "1";
            if (remembered) {
                loginController.nameInput.text = result[0];
                loginController.passInput.text = string.Join(",", result, 1, result.Length - 2);
                rememberMeT.isOn = true;
            } else {
                loginController.nameInput.text = String.Empty;
                loginController.passInput.text = String.Empty;
                rememberMeT.isOn = false;
            }
        }
        else {
            rememberMeT.isOn = false;
            PlayerPrefs.DeleteAll();
        }
    }


    public bool Print = true;
    internal void SavePrintToggleData (){
        if (Print) {
            PlayerPrefs.SetInt("NPLPGDP", 0);
        } else {
            PlayerPrefs.SetInt("NPLPGDP", 1);
        }
    }

    internal int gameTime {
        get {
            int gameTime = 0;
            if (gc != null) {
                gameTime = gc.gameTime;
            }
            return gameTime;
        }
    }

    internal bool powerSpinMode {
        get {
            return gc.powerSpinMode;
        }
        set {
            gc.powerSpinMode = value;
        }
    }
    internal int powerSpinValue {
        get {
            return gc.powerSpinValue;
        }
        set {
            gc.powerSpinValue = value;
        }
    }

    internal Toggle autoClaimCheckBox {
        get {
            Toggle toggle = null;
            switch (gameType) {
                case GameUtil.GameType.TC1:
                    toggle = game.GetComponent<TC1.Game>().autoClaimToggle;
                    break;
                case GameUtil.GameType.GameS2W1:
                    toggle = game.GetComponent<STW1.GameSpin>().autoClaimToggle;
                    break;
                case GameUtil.GameType.GameS2W2:
                    toggle = game.GetComponent<STW2.GameSpin>().autoClaimToggle;
                    break;
                case GameUtil.GameType.GameJJ1:
                    toggle = game.GetComponent<GameJoker>().autoClaimToggle;
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    toggle = game.GetComponent<GameDC>().autoClaimToggle;
                    break;
                case GameUtil.GameType.RT1:
                    toggle = game.GetComponent<GameR>().autoClaimToggle;
                    break;
                case GameUtil.GameType.Game16C:
                    toggle = game.GetComponent<GameJoker16C>().autoClaimToggle;
                    break;
                case GameUtil.GameType.Game52C:
                    toggle = game.GetComponent<Game52C>().autoClaimToggle;
                    break;
                case GameUtil.GameType.ABC1:
                    toggle = game.GetComponent<ABC1.GameAB>().autoClaimToggle;
                    break;
                case GameUtil.GameType.TFC1:
                    toggle = game.GetComponent<TFC1.GameTFC>().autoClaimToggle;
                    break;
                case GameUtil.GameType.DCI1:
                    toggle = game.GetComponent<DCI1.GameDCI>().autoClaimToggle;
                    break;
                case GameUtil.GameType.AB1:
                    toggle = game.GetComponent<AB1.GameDC_AB>().autoClaimToggle;
                    break;
            }
            return toggle;
        }
    }
   
    public void AutoClaim() {
        Debug.Log("autoclim");
        if (autoClaimCheckBox.isOn) {
            autoClaim = false; 
        } else {
            autoClaim = true;
        }
        SendAutoClaimRequest();
    }

    public void SendAutoClaimRequest() {
        autoClaimCheckBox.interactable = false;
        Debug.Log("SendAutoClaimRequest: ");
        Sfs2X.Entities.Data.SFSObject obj = new Sfs2X.Entities.Data.SFSObject();
        obj.PutBool("auto_claim", !autoClaim);
        obj.PutUtfString("cmd","auto_claim");
        SFSConnect.Instance.SendExtensionRequest("PRINTER_AUTO_CLAIM", obj);
        Debug.Log("end: ");
    }

    public void RemeberToggle() {
        if (rememberMe == false) {
            login.GetComponent<Login>().rememberMe.isOn = true;
            rememberMe = true;
        } else {
            login.GetComponent<Login>().rememberMe.isOn = false;
            rememberMe = false;
        }
        
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKey(KeyCode.C) && Input.GetKey(KeyCode.L)) {
            PlayerPrefs.DeleteKey("PJ" + Application.version);
        }

        if (sceneLoadAsync != null && !sceneLoadAsync.isDone) {
            float progress = Mathf.Clamp(sceneLoadAsync.progress / 0.9f, 0f, 1f);
            gameLoader.GetComponent<GenericLoader>().SetProgress(progress);
        }
    }

    private void InitSlotInfo() {
        if (game != null) {
            switch (gameType) {
                case GameUtil.GameType.TC1:
                    game.GetComponent<TC1.Game>().InitSlotInfo();
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().InitSlotInfo();
                    break;
            }
        }
        
    }

    private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section) {
        for(int r = 0; r < randButtons.Length; r++)
        {
            int randomChip = secRandBetChips[r];
        
            Button randButton = randButtons[r];
        
            randButtons[r].onClick.AddListener(() => { RandBet(section, randomChip , randButton);});
        }
    }

    void RandBet(int section, int randomChip, Button button) {
        if (game != null) {
            switch (gameType) {
                case GameUtil.GameType.TC1:
                    game.GetComponent<TC1.Game>().RandBet(section, randomChip, button);
                    break;
                case GameUtil.GameType.GameS2W1:
                    game.GetComponent<STW1.GameSpin>().RandBet(section, randomChip, button);
                    break;
                case GameUtil.GameType.GameS2W2:
                    game.GetComponent<STW2.GameSpin>().RandBet(section, randomChip, button);
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().RandBet(section, randomChip, button);
                    break;
            }
        }
    }

    public void OnClearLeftRandom() {
        if (game != null) {
            switch (gameType) {
                case GameUtil.GameType.TC1:
                    game.GetComponent<TC1.Game>().OnClearLeftRandom();
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().OnClearLeftRandom();
                    break;
                case GameUtil.GameType.GameS2W1:
                    game.GetComponent<STW1.GameSpin>().OnClearLeftRandom();
                    break;
                case GameUtil.GameType.GameS2W2:
                    game.GetComponent<STW2.GameSpin>().OnClearLeftRandom();
                    break;
                case GameUtil.GameType.GameJJ1:
                    game.GetComponent<GameJoker>().OnClearLeftRandom();
                    break;
                case GameUtil.GameType.Game16C:
                    game.GetComponent<GameJoker16C>().OnClearLeftRandom();
                    break;
            }
        }
    }

    public void OnClearRightRandom() {
        if (game != null) {
            switch (gameType) {
                case GameUtil.GameType.TC1:
                    game.GetComponent<TC1.Game>().OnClearRightRandom();
                    break;
            }
        }
    }



    

    public void RestLoginAndLobby(bool enableLogin, bool enableLobby) {
        EnableLogin(enableLogin);
        EnableLobby(enableLobby);
        login.GetComponent<Login>().EnableBtnHolderBg(enableLogin);
    }

    public void EnableLogin(bool enable) {
       	login.SetActive(enable);
    }
    public void EnableLobby(bool enable) {
        lobby.SetActive(enable);
    }
    public void EnableHeader(bool enable) {
        header.gameObject.SetActive(enable);
    }

    public Sprite normalSprite {
        get {
            Sprite obj = null;
            switch (gameType) {
                case GameUtil.GameType.GameJJ1:
                    obj = game.GetComponent<GameJoker>().normalSprite;
                    break;
                case GameUtil.GameType.Game16C:
                    obj = game.GetComponent<GameJoker16C>().normalSprite;
                    break;
                case GameUtil.GameType.Game52C:
                    obj = game.GetComponent<Game52C>().normalSprite;
                    break;
            }
            return obj;
        }
    }

    public Sprite betSprite {
        get {
            Sprite obj = null;
            switch (gameType) {
                case GameUtil.GameType.GameJJ1:
                    obj = game.GetComponent<GameJoker>().betSprite;
                    break;
                case GameUtil.GameType.Game16C:
                    obj = game.GetComponent<GameJoker16C>().betSprite;
                    break;
                case GameUtil.GameType.Game52C:
                    obj = game.GetComponent<Game52C>().betSprite;
                    break;
            }
            return obj;
        }
    }
   
    string GameName() {
        string gameName = null;
        switch (gameType) {
            case GameUtil.GameType.GameS2W1:
                gameName = "SPIN2WIN TIMER";
                break;
            case GameUtil.GameType.TC1:
                gameName = "TRIPLE CHANCE TIMER";
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
                gameName = "DOUBLE CHANCE TIMER";
                break;
            case GameUtil.GameType.AB1:
                gameName = "DOUBLE CHANCE TIMER";
                break;
            case GameUtil.GameType.DCI1:
                gameName = "DOUBLE CHANCE TIMER";
                break;
            case GameUtil.GameType.GameJJ1:
                gameName = "JEETO JOKER TIMER";
                break;
            case GameUtil.GameType.Game16C:
                gameName = "16 CARDS TIMER";
                break;
            case GameUtil.GameType.Game52C:
                gameName = "52 CARDS TIMER";
                break;
            case GameUtil.GameType.RT1:
                gameName = "JEETO VIP 36 TIMER";
                break;
        }
        return gameName;
    }
    public void SwitchTab(bool lobby) {
        switch (gameType) {
            case GameUtil.GameType.TC1:
                if (lobby) {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    lobbyTab.SetActive(true);
                    header.ToggleLoobyFontOpacity(false);
                    header.logo.SetActive(false);
                    EnableWinLabel(false);
                    lobbyText.color = new Color(73 / 255f, 29 / 255f, 1 / 255f, 1);
                    
                    EnablePasswordButton(true);
                } else {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.color = new Color(68 / 255f, 48 / 255f, 11 / 255f, 1);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    header.ToggleLoobyFontOpacity(true);
                    EnablePasswordButton(false);
                    header.SwitchGame(gameType);
                    header.logo.SetActive(true);
                    header.logo.transform.localPosition = new Vector3(-265, -20, 0);
                    header.logo.transform.localScale = new Vector3(1, 1, 1);
                }
                break;
            case GameUtil.GameType.GameS2W1:
                if (lobby) {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    header.transform.GetChild(0).gameObject.SetActive(true);
                    header.transform.GetChild(1).gameObject.SetActive(false);
                    EnableWinLabel(false);
                    lobbyText.gameObject.SetActive(false);
                    EnablePasswordButton(true);
                } else {

                    GetResultTxt().text = string.Empty;
                    header.transform.GetChild(0).gameObject.SetActive(true);
                    header.transform.GetChild(1).gameObject.SetActive(true);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    uiManager.EnablePasswordButton(false);
                    header.SwitchGame(gameType);
                    header.logo.SetActive(false);
                }
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
                if (lobby) {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    lobbyTab.SetActive(true);
                    EnableWinLabel(false);
                    lobbyText.gameObject.SetActive(false);
                    EnablePasswordButton(true);
                } else {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    EnablePasswordButton(false);
                    header.SwitchGame(gameType);
                    header.logo.SetActive(true);
                    header.logo.transform.localPosition = new Vector3(-265, -20, 0);
                    header.logo.transform.localScale = new Vector3(1, 1, 1);
                }
                break;
            case GameUtil.GameType.DCI1:
            case GameUtil.GameType.AB1:
                if (lobby) {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    lobbyTab.SetActive(true);
                    EnableWinLabel(false);
                    lobbyText.gameObject.SetActive(false);
                    EnablePasswordButton(true);
                } else {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    EnablePasswordButton(false);
                    header.SwitchGame(gameType);
                    header.logo.SetActive(true);
                    header.logo.transform.localPosition = new Vector3(-265, -20, 0);
                    header.logo.transform.localScale = new Vector3(1, 1, 1);
                }
                break;
            case GameUtil.GameType.GameJJ1:
                if (lobby) {
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    EnableWinLabel(false);
                    EnableWinLabel(false);
                    lobbyText.gameObject.SetActive(true);
                    EnablePasswordButton(true);
                    header.logo.SetActive(false);
                } else {
                    uiManager.EnablePasswordButton(false);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    header.SwitchGame(gameType);
                }
                break;
            case GameUtil.GameType.Game16C:
            case GameUtil.GameType.Game52C:
            case GameUtil.GameType.TFC1:
                if (lobby) {
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    EnableWinLabel(false);
                    EnableWinLabel(false);
                    lobbyText.gameObject.SetActive(true);
                    EnablePasswordButton(true);
                    header.logo.SetActive(false);
                } else {
                    uiManager.EnablePasswordButton(false);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    header.SwitchGame(gameType);
                }
                break;
            case GameUtil.GameType.RT1:
                if (lobby) {
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    EnableWinLabel(false);
                    lobbyText.gameObject.SetActive(true);
                    EnablePasswordButton(true);
                } else {
                    uiManager.EnablePasswordButton(false);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    header.SwitchGame(gameType);
                }
                break;
        }
    }

    public void SwapLobbyTabSprite(bool enable) {
        if (enable) {
            lobbyTab.GetComponent<Image>().sprite = tabEnableSprite;
        } else {
            lobbyTab.GetComponent<Image>().sprite = tabDisableSprite;
        }
    }

    public void SwapTCTabSprite(bool enable) {
        if (enable) {
            tripleChanceTab.GetComponent<Image>().sprite = tabEnableSprite;
        } else {
            tripleChanceTab.GetComponent<Image>().sprite = tabDisableSprite;
        }
    }



    public void OnRulesPressed() {
        if (game != null) {
            infoPanel.GetComponent<InfoPanel>().OnRulesPressed();
        }
    }

    public void OnPayCheckPressed() {
        if (game != null) {
            infoPanel.GetComponent<InfoPanel>().OnPayCheckPressed();
        }
    }

    public void OnHistoryPressed(bool useDate = false) {
        if (game != null) {
            infoPanel.GetComponent<InfoPanel>().OnHistoryPressed(useDate);
        }
        
    }

    public void OnInfoPressed() {
        if (game != null) {
            infoPanel.GetComponent<InfoPanel>().OnInfoPressed();
        }
    }

    public void OnCloseInfoDialog() {
        if (game != null) {
            infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();
        }
    }

    private void InitSingleBetContainer() {
        if (game != null) {
            switch (gameType) {
                case GameUtil.GameType.TC1:
                    game.GetComponent<TC1.Game>().InitSingleBetContainer();
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().InitSingleBetContainer();
                    break;
            }
        }
    }

    private void InitDoubleBetContainer() {
        if (game != null) {
            switch (gameType) {
                case GameUtil.GameType.TC1:
                    game.GetComponent<TC1.Game>().InitDoubleBetContainer();
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().InitDoubleBetContainer();
                    break;
            }
        }
        
    }

    private void InitTripleBetContainer() {
        if (game != null) {
            game.GetComponent<TC1.Game>().InitTripleBetContainer();
        }
    }


    public GameObject GetSeatBySeatNo(string seatNo) {
        GameObject obj = null;
        if (game != null) {
            switch (gameType) {
                case GameUtil.GameType.TC1:
                    obj = game.GetComponent<TC1.Game>().GetSeatBySeatNo(seatNo);
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    obj = game.GetComponent<GameDC>().GetSeatBySeatNo(seatNo);
                    break;
            }
        }
        return obj;
    }

    public void PopulatePaySlip(Sfs2X.Entities.Data.ISFSArray betPaySlips, int section) {

    }

    public void EnablePasswordButton(bool enable) {
        GameController gameController = GameController.Instance;
        if (gameController.balance <= 0) {
        } 
            keyBtn.GetComponent<Button>().interactable = enable;
    }

    public void EnablePlayButton(GameUtil.ButtonType bttonType, bool enable) {
        if (game != null) {
           
            switch (gameType) {
                case GameUtil.GameType.TC1:
                    game.GetComponent<TC1.Game>().EnablePlayButton(bttonType, enable);
                    break;
                case GameUtil.GameType.GameS2W1:
                    game.GetComponent<STW1.GameSpin>().EnablePlayButton(bttonType, enable);
                    break;
                case GameUtil.GameType.GameS2W2:
                    game.GetComponent<STW2.GameSpin>().EnablePlayButton(bttonType, enable);
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().EnablePlayButton(bttonType, enable);
                    break;
                case GameUtil.GameType.GameJJ1:
                    game.GetComponent<GameJoker>().EnablePlayButton(bttonType, enable);
                    break;
                case GameUtil.GameType.Game16C:
                    game.GetComponent<GameJoker16C>().EnablePlayButton(bttonType, enable);
                    break;
                case GameUtil.GameType.Game52C:
                    game.GetComponent<Game52C>().EnablePlayButton(bttonType, enable);
                    break;
                case GameUtil.GameType.RT1:
                    game.GetComponent<GameR>().EnablePlayButton(bttonType, enable);
                    break;
            }
        }
    }
    
    public void EnableInfoAnimation(bool enable) {
        if (game != null) {
            switch (gameType) {
                case GameUtil.GameType.TC1:
                    game.GetComponent<TC1.Game>().EnableInfoAnimation(enable);
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().EnableInfoAnimation(enable);
                    break;
            }
        }
    }

    public void EnableWinLabel(bool enable) {
        if (game != null) {
            switch (gameType) {
                case GameUtil.GameType.TC1:
                    game.GetComponent<TC1.Game>().EnableWinLabel(enable);
                    break;
                case GameUtil.GameType.GameS2W1:
                    game.GetComponent<STW1.GameSpin>().EnableWinLabel(enable);
                    break;
                case GameUtil.GameType.GameS2W2:
                    game.GetComponent<STW2.GameSpin>().EnableWinLabel(enable);
                    break;
                case GameUtil.GameType.DOUBLE_CHANCE:
                    game.GetComponent<GameDC>().EnableWinLabel(enable);
                    break;
                case GameUtil.GameType.GameJJ1:
                    game.GetComponent<GameJoker>().EnableWinLabel(enable);
                    break;
                case GameUtil.GameType.Game16C:
                    game.GetComponent<GameJoker16C>().EnableWinLabel(enable);
                    break;
                case GameUtil.GameType.Game52C:
                    game.GetComponent<Game52C>().EnableWinLabel(enable);
                    break;
                case GameUtil.GameType.RT1:
                    game.GetComponent<GameR>().EnableWinLabel(enable);
                    break;
            }
        }
    }

    public void SwitchGame(GameUtil.GameType gameType, string gameID) {
        currentGameID = gameID;
        gameLoader.SetActive(true);

        if (game != null) {
            Destroy(game);
        }
        gameLoader.GetComponent<GenericLoader>().progress = UnityEngine.Random.Range(0.17f, 0.3f);
        StartCoroutine(WaitForSceneLoad(gameType));
    }

    public void OnDownloadSuccess(GameObject game) {
        Debug.Log("OnDownloadSuccess: " + game);
        Scene scene = SceneManager.GetSceneByName("Game90");


        if (scene.isLoaded) {
            GameObject[] rootObjects = scene.GetRootGameObjects();

            foreach (GameObject obj in rootObjects) {
                Canvas c = obj.GetComponent<Canvas>();
                if (c != null) {
                    if (obj.transform.childCount > 0) {
                        Debug.Log("obj: " + obj.transform.GetChild(0).gameObject.name);
                        game = obj.transform.GetChild(0).gameObject;
                    }
                }
            }
        }

        this.game = game;
        game.transform.SetParent(GameObject.Find("Canvas").transform);
        this.game.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().transform.position = new Vector3(0, 0, 0);
        this.game.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        this.game.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        AssignInterface();
        InitGame(currentGameID);
        this.game.SetActive(true);
        this.game.transform.SetAsFirstSibling();
        gameLoader.SetActive(false);
        frontPanel.SetActive(false);
        ResetHighlight();
        Aptitude.GameController gameController = GameObject.Find("Main Camera").GetComponent<Aptitude.GameController>();
        SwitchTab(false);
        gameController.AddListener();
        gameController.SendSpawnRequest();
    }

    void AssignInterface() {
        switch (gameType) {
            case GameUtil.GameType.TC1:
                gc = this.game.GetComponent<TC1.Game>();
                break;
            case GameUtil.GameType.GameS2W1:
                gc = this.game.GetComponent<STW1.GameSpin>();
                break;
            case GameUtil.GameType.GameS2W2:
                gc = this.game.GetComponent<STW2.GameSpin>();
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
                gc = this.game.GetComponent<GameDC>();
                break;
            case GameUtil.GameType.DCI1:
                gc = this.game.GetComponent<DCI1.GameDCI>();
                break;
            case GameUtil.GameType.AB1:
                gc = this.game.GetComponent<AB1.GameDC_AB>();
                break;
            case GameUtil.GameType.GameJJ1:
                gc = this.game.GetComponent<GameJoker>();
                break;
            case GameUtil.GameType.Game16C:
                gc = this.game.GetComponent<GameJoker16C>();
                break;
            case GameUtil.GameType.Game52C:
                gc = this.game.GetComponent<Game52C>();
                break;
            case GameUtil.GameType.RT1:
                gc = this.game.GetComponent<GameR>();
                break;
            case GameUtil.GameType.ABC1:
                gc = this.game.GetComponent<ABC1.GameAB>();
                break;
            case GameUtil.GameType.TFC1:
                gc = this.game.GetComponent<TFC1.GameTFC>();
                break;
        }
    }

    public void ResetHighlight() {
        switch (gameType) {
            case GameUtil.GameType.DOUBLE_CHANCE:
            case GameUtil.GameType.TC1:
                this.highlight.GetComponent<TC1.Highlight>().Reset();
                break;
            case GameUtil.GameType.GameS2W1:
                this.highlight.GetComponent<STW1.HighlightSTW>().Reset();
                break;
            case GameUtil.GameType.GameS2W2:
                this.highlight.GetComponent<STW2.HighlightSTW>().Reset();
                break;
            case GameUtil.GameType.GameJJ1:
                this.highlight.GetComponent<JJ1.HighLightJJ>().Reset();
                break;
            case GameUtil.GameType.Game16C:
                this.highlight.GetComponent<JJ1.HighLightJJ>().Reset();
                break;
            case GameUtil.GameType.Game52C:
                this.highlight.GetComponent<JJ1.HighLightJJ>().Reset();
                break;
        }
       
    }

    void InitGame(string rName) {
        gc.Init(rName);
    }

    IEnumerator WaitForSceneLoad(GameUtil.GameType gameType) {
        string sceneName = string.Empty;
        string assetBundleName = string.Empty;
        switch (gameType) {
            case GameUtil.GameType.GameS2W1:
                Aptitude.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "stw1";
                sceneName = "GameS2W";
                break;
            case GameUtil.GameType.GameS2W2:
                Aptitude.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipSTW2;
                assetBundleName = "stw2";
                sceneName = "GameS2W2";
                break;
            case GameUtil.GameType.TC1:
                Aptitude.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "tc1";
                sceneName = "Game90";
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
                Aptitude.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "dc1";
                sceneName = "GameDC";
                break;
            case GameUtil.GameType.DCI1:
                Aptitude.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "dci1";
                sceneName = "GameDCI1";
                break;
                case GameUtil.GameType.AB1:
                assetBundleName = "dc_ab1";
                sceneName = "GameDC_AB";
                break;
            case GameUtil.GameType.GameJJ1:
                Aptitude.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "jj1";
                sceneName = "GameJJ_PS";
                break;
            case GameUtil.GameType.Game16C:
                Aptitude.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "jj2";
                sceneName = "Game16C";
                break;
            case GameUtil.GameType.Game52C:
                Aptitude.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "fc1";
                sceneName = "Game52C";
                break;
            case GameUtil.GameType.RT1:
                assetBundleName = "rt1";
                sceneName = "GameR";
                Aptitude.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelR;
                break;
            case GameUtil.GameType.ABC1:
                assetBundleName = "abc1";
                sceneName = "GameABC";
                break;
            case GameUtil.GameType.TFC1:
                assetBundleName = "tfc1";
                sceneName = "GameTFC1";
                break;
        }
        this.gameType = gameType;


        gameLoader.GetComponent<GenericLoader>().progress = UnityEngine.Random.Range(.3f, .8f);

        gameLoader.GetComponent<GenericLoader>().progress = UnityEngine.Random.Range(.8f, 1.0f);

        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset(assetBundleName, sceneName));
    }

    internal void UpdateInPlayChips(int v) {
        gc.UpdatePlayForChips(v);
    }

    public void UnloadGameScene(string sceneName) {
        Scene scene = SceneManager.GetSceneByName(sceneName);
        if (scene.isLoaded) {
            GameObject[] rootObjects = scene.GetRootGameObjects();

            foreach (GameObject obj in rootObjects) {
                Canvas c = obj.GetComponent<Canvas>();
                if (c != null) {
                    game.transform.SetParent(c.transform);
                }
            }
            SceneManager.UnloadSceneAsync(scene);
        }
    }

    public void UpdateStatusMsg(string msg) {
        gc.UpdateStatusMsg(msg);
    }

    public Transform ResultJJ {
        get {
            Transform obj = null;
            switch (gameType) {
                case GameUtil.GameType.GameJJ1:
                    obj = game.GetComponent<GameJoker>().Result;
                    break;
                case GameUtil.GameType.Game16C:
                    obj = game.GetComponent<GameJoker16C>().Result;
                    break;
                case GameUtil.GameType.Game52C:
                    obj = game.GetComponent<Game52C>().Result;
                    break;
            }
            return obj;
        }
    }

    public int inPlay {
        get {
            return gc.inPlay;
        }

        set {
            gc.inPlay = value;
        }
    }
    
    public Dictionary<string, int> previousBet {
        get {
            return gc.previousBet;
        }

        set {
            gc.previousBet = value;
        }
    }

    public Dictionary<string, int> previousGroupBet {
        get {
            return gc.previousGroupBet;
        }

        set {
            gc.previousGroupBet = value;
        }
    }  

    public int tripleBetTabIndex {
        get {
            return gc.tripleBetTabIndex;
        }

        set {
            gc.tripleBetTabIndex = value;
        }
    }

   


    public Text GetResultTxt() {
        Text result = null;
        switch (gameType) {
            case GameUtil.GameType.TC1:
                result = game.GetComponent<TC1.Game>().Result;
                break;
            case GameUtil.GameType.GameS2W1:
                result = game.GetComponent<STW1.GameSpin>().Result;
                break;
            case GameUtil.GameType.GameS2W2:
                result = game.GetComponent<STW2.GameSpin>().Result.GetComponent<Text>();
                break;
            case GameUtil.GameType.DOUBLE_CHANCE:
                result = game.GetComponent<GameDC>().Result;
                break;
            case GameUtil.GameType.RT1:
                result = game.GetComponent<GameR>().Result;
                break;
        }
        return result;
    }

    public void ShowAlertDialog(string message) {
        alertDialog.GetComponent<AlertDialog>().SetText(message);
        alertDialog.SetActive(true);
    }

    public void PlayWinPS(Transform parent, int index) {
        switch (index) {
            case 1:
                section1WinPS.SetActive(true);
                section1WinPS.transform.position = parent.transform.position;
                section1WinPS.GetComponent<ParticleSystem>().Play();
                break;
            case 2:
                section2WinPS.SetActive(true);
                section2WinPS.transform.position = parent.transform.position;
                section2WinPS.GetComponent<ParticleSystem>().Play();
                break;
            case 3:
                section3WinPS.SetActive(true);
                section3WinPS.transform.position = parent.transform.position;
                section3WinPS.GetComponent<ParticleSystem>().Play();
                break;
        }
    }

    public void UpdateTxtColor(Image text, Color32 color) {
        if (text != null) {
            LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
        }
    }

    public void ShowMsgPopUp(string data) {
        popUpMsg.SetActive(true);
        popUpMsg.transform.GetChild(0).GetComponent<Text>().text = data;
        Invoke("hideMsgPopUp", 2f);
    }

    void hideMsgPopUp() {
        popUpMsg.SetActive(false);
    }

    public void ShowUpdateDialog() {
        updateDialog.SetActive(true);
    }

    public void UpdateUserName(string uName) {
        header.UpdateUserName(uName);
    }

    public void UpdateBalance(int bal) {
        header.UpdateBalance(Convert.ToString(bal));
    }

    internal void UpdateRoomID(string roomID) {
        gc.UpdateRoomID(roomID);
    }

    internal void UpdateTimer(int gameTime) {
        gc.UpdateGameTimer(gameTime);
    }

    internal void UpdateAdjustPointsResponse(int aPoint) {
        gc.UpdateAdjustPointResponse(aPoint);
    }

    internal void UpdateTransferPointsResponse(int tPoint) {
        gc.UpdateTransferPointResponse(tPoint);
    }

    internal void UpdateInitResponse(string uName, int balance, int inplay, string roomID, int gameTime, string rules, float singleBetLimit, float doubleBetLimit, float tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<GameUtil.SpinHistory> spinHistory, bool gameStarted, string spinID, string drawT,bool autoC) {
        UpdateBalance(balance);
        UpdateUserName(uName.ToUpper());
        if (balance <= 0) {
            EnablePasswordButton(false);
        } 
        if (gameTime < 5) {
            header.EnableCloseGameBtn(false);
        } else {
            header.EnableCloseGameBtn(true);
        }
        this.autoClaim = autoC;
        gc.UpdateInitResponse(balance, inplay, roomID, gameTime, rules, (int)singleBetLimit, (int)doubleBetLimit, (int)tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, gameStarted, spinID, drawT, autoC);
    }

    internal void UpdateCurrentTimeResponse(int sec) {
        gc.UpdateCurrentTimeResponse(sec);
    }

    internal void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet) {
        gc.UpdateRoundTwoResponse(sec, seatBet);
    }

    internal void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betA, int winAmount, GameUtil.TotalWinAmount TWA, List<GameUtil.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV) {
        gc.UpdateLuckyResponse(luckyNumber, hasWin, betA, winAmount, TWA, spinHistory, bal, gID, powerSpinM, powerSpinV);
    }

    public void UpdateCheckNetworkResponse(string cmd, Sfs2X.Entities.Data.SFSObject obj) {
        gc.UpdateCheckNetworkResponse(cmd, obj);
    }
    
    public void UpdateBettingResponse(Sfs2X.Entities.Data.ISFSObject dt, int bal, int betInplay) {
        gc.UpdateBettingResponse(dt, bal, betInplay);
    }
    internal void UpdateDoubleResponse(int bal, int betInplay, Sfs2X.Entities.Data.ISFSArray seatsChipsDoubeArr) {
        gc.UpdateDoubleResponse(bal, betInplay, seatsChipsDoubeArr);
    }
    public void UpdateClearResponse(int bal, int betInplay) {
        gc.UpdateClearResponse(bal, betInplay);
    }


    internal void StopGame() {
        if (gc != null) {
            gc.StopGame();
        }
    }

    internal void ClearGame() {
        if (gc != null) {
            gc.ClearGame();
        }
    }

    public void UpdateStopResponse() {
        ClearGame();
        StopGame();
        lobby.GetComponent<LobbyCS>().showBanner = true;
        EnableHeader(false);
        RestLoginAndLobby(true, false);
        frontPanel.SetActive(true);
        retryConPanel.SetActive(true);
        alertDialog.GetComponent<AlertDialog>().SetText("Unable to connect server...");
        alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
        alertDialog.SetActive(true);
        if (gc != null) {
            gc.UpdateStopResponse();
        }
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue) {
        gc.UpdateBonusResponse(powerMode, powerValue);
    }

    public void UpdateResetResponse(GameUtil.ResetData rData) {
        header.EnableCloseGameBtn(true);
        gc.UpdateResetResponse(rData);
    }

    public void UpdateHistoryResponse(string cmd, Sfs2X.Entities.Data.SFSObject obj) {

    }

    public void UpdateBetSavedResponse(GameHistory tickData,int balance, string ticketID, string nextSpinHis) {
        gc.UpdateBetSavedResponse(tickData, balance, ticketID, nextSpinHis);
    }

    public void UpdateClaimTicketResponse(string ticketID, int bal) {
        gc.UpdateClaimTicketResponse(ticketID, bal);
    }

    public void UpdateAutoClaimResponse(bool autoC) {
        autoClaim = autoC;
        gc.UpdateAutoClaimResponse(autoC);
    }

    internal void UpdateClrMbResponse(Sfs2X.Entities.Data.ISFSArray undobets, int bal, int betInplay) {
        
    }

    public void UpdateClaimTodayTicketResponse(int bal) {
        gc.UpdateClaimTodayTicketResponse(bal);
    }

    public void UpdateNotClaimedResponse(string cmd, Sfs2X.Entities.Data.SFSObject obj) {
        gc.UpdateNotClaimedResponse(cmd, obj);
    }

    public void UpdateDeleteResponse(string tid, int balance) {
        gc.UpdateDeleteResponse(tid, balance);
    }

    public void UpdateRebetResponse(Sfs2X.Entities.Data.ISFSArray seatsChipsArr, float bal, int betInplay) {
        
    }

    public void UpdateClrSbResponse(float bal, string seatNo, int lastBet, int betInplay) {
        
    }

    public void UpdateBetArrResponse(Sfs2X.Entities.Data.ISFSArray bets, int betInplay, float bal) {

    }

    public void UpdateRandomBetResponse(Sfs2X.Entities.Data.ISFSArray betsArray, float bal, int betInplay) {
        
    }

    public void UpdatePaySlipResponse(string cmd, Sfs2X.Entities.Data.SFSObject obj) {
       
    }

    public void UpdateBetResponse(int bal, int betInplay) {

        if (gc != null) {
            gc.UpdateBetResponse(bal, betInplay);
        }
    }
    public void UpdateBetErrorResponse() {
        if (gc != null) {
            gc.UpdateBetErrorResponse();
        }
    }

    public void UpdateBetNotSavedResponse(int bal) {
        if (gc != null) {
            gc.UpdateBetNotSavedResponse(bal);
        }
    }

    public void UpdateStopBettingResponse() {
        if (gc != null) {
            gc.UpdateStopBettingResponse();
        }
        SFSConnect.Instance.SendNeverExpireSessionRequest();
    }

    internal void SendBetRequest( string betName, Action<Exception> onError) {
        gc.SendBetRequest(betName, onError);
    }

    internal void SendClearSingleBetRequest(int lastB, string seat, bool v) {
        gc.SendClearSingleBetRequest(lastB, seat, v);
    }

    internal void SendBetArrayRequest(int v, bool row,int tab, string name, Action<Exception> onError) {
        gc.SendBetArrayRequest(v, row, tab, name, onError);
    }

    internal void SendUndoGroupBetRequest(Sfs2X.Entities.Data.ISFSArray betArray) {
        gc.SendUndoGroupBetRequest(betArray);
    }

    internal void UpdateGameTimer(int v) {
        gc.UpdateGameTimer(v);
    }

    internal void SendGroupBetRequest(string name1, string name2, Action<Exception> onError) {
        gc.SendGroupBetRequest(name1, name2, onError);
    }

    long ticketLong;
    public void DeleteTicket(string selectedTicket) {
        if (selectedTicket != string.Empty && selectedTicket != null) {
            Sfs2X.Entities.Data.SFSObject sfsObject = new Sfs2X.Entities.Data.SFSObject();
            long.TryParse(selectedTicket, out ticketLong);
            Debug.Log(selectedTicket);
            sfsObject.PutLong("ticket_id", ticketLong);
            sfsObject.PutUtfString("cmd", "delete");
            SFSConnect.Instance.SendExtensionRequest("PRINTER_DELETE", sfsObject);
        }
    }




}
