using System;
using System.IO.Ports;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Reflection;
using System.Windows;

namespace LANNOTRA
{
  /// <summary>
  /// 此類別紀錄 
  /// </summary>
  public class AutoConfigStruct
  {
    /// <summary>
    /// 編輯檔名稱
    /// </summary>
    public string ConfigID = string.Empty;
    /// <summary>
    /// 搜尋到的模組名稱
    /// </summary>
    public string ScanedID = string.Empty;
    /// <summary>
    /// 插槽配置成功與否
    ///  0 : 代表配置成功 , 1 : 代表配置失敗
    /// </summary>
    public Int16 SlotStatus = 0;
    /// <summary>
    /// 設定命令
    /// </summary>
    public List<string> ConfigCmd = new List<string>();
    /// <summary>
    /// 查詢命令
    /// </summary>
    public List<string> DebugCmd = new List<string>();
    /// <summary>
    /// 查詢回覆
    /// </summary>
    public List<string> DebugRec = new List<string>();
    /// <summary>
    /// 執行狀態
    ///  0 : 位址成功
    /// -1 : 命令錯誤 ,但位址成功
    /// -2 : 回覆逾時
    /// </summary>
    public List<Int16> CmdExecuteStatus = new List<Int16>();


    /// <summary>
    /// 每個命令的設定項目 (DI Reset status/DO Power on value /Reset Status)
    /// </summary>
    public List<string> ConfigDescrName = new List<string>();
    /// <summary>
    /// 每個命令的設定狀態
    /// </summary>
    public List<string> ConfigDescr = new List<string>();
    /// <summary>
    /// 此命令是否需接收回覆 輸入模組為 "G" , 輸出模組為 "S"
    /// </summary>
    public List<string> CmdType = new List<string>();

  }


  /// <summary>
  /// 此類別紀錄 I/O DLL 所使用/支援的版本號碼
  /// </summary>
  public static class IOModule
  {
    public static string GetVersion()
    {

      Assembly execAssembly = Assembly.GetExecutingAssembly();
      AssemblyName assemblyName = execAssembly.GetName();

      return assemblyName.Version.ToString();
    }
    static Assembly assem = Assembly.GetExecutingAssembly();
    static AssemblyName assemN = assem.GetName();
    /// <summary>
    /// 取得 Assembly Product Name
    /// </summary>
    public static string assemName = assemN.Name;
    /// <summary>
    /// 取得 Assembly Version
    /// </summary>
    public static string assemVer = assemN.Version.ToString();
  }



  /// <summary>
  /// 此類別定義模組處理事件程式必需與主程式進行溝通的管道 ， 使用十一種與轉換器進行溝通的事件 (1)搜尋中 (2)搜尋到轉換器  (3)更改顯示時間 (4)模組組態修改 
  /// , (5)異常事件引發 (6)呼叫UDP搜尋模組
  /// </summary>
  [Serializable]
  public static class EventCenter
  {

    /// <summary>
    /// 搜尋中事件
    /// </summary>
    public delegate void SearchingProgressHandler(CIO ioModule);
    /// <summary>
    /// 搜尋到轉換器事件
    /// </summary>
    public delegate void IOFoundEventHandler(CIO ioModule);
    /// <summary>
    /// 更改顯示時間事件
    /// </summary>
    public delegate void ChangeAddressHandler(byte address);
    /// <summary>
    /// 模組組態修改事件
    /// </summary>
    public delegate void ConfigEventHandler(int grade, string title, string message);
    /// <summary>
    /// 異常事件引發當掉處理
    /// </summary>

    public delegate void ExceptionHandler(string exceptionSource, string msg);
    public delegate void FormActivatedHandler(string id, IntPtr handle);
    public delegate void UpdatedIOHandler(CIO io);
    public delegate void SearchingUDPHandler(int cntIndex);
    public delegate void AutoConfigEventHandler(short slot, AutoConfigStruct configStruct);
    public delegate void ProtocolChangedHandler(int protocol);

    
    /// <summary>
    /// 此事件引發主介面和子介面發生異常
    /// </summary>
    public static event ExceptionHandler ExceptionEvent;
    /// <summary>
    /// 搜尋到內頻IO事件
    /// </summary>
    public static event IOFoundEventHandler FindIOEvent;
    /// <summary>
    /// 搜尋到內頻IO事件
    /// </summary>
    public static event SearchingProgressHandler SearchingEvent;
    /// <summary>
    /// 變更位址事件
    /// </summary>
    public static event ChangeAddressHandler updateAddressEvent;
    /// <summary>
    /// 模組組態修改事件
    /// </summary>
    public static event ConfigEventHandler doConfigEvent;    
    /// <summary>
    /// 模組想更新IO
    /// </summary>
    public static event FormActivatedHandler FormActivatedEvent;
    public static event UpdatedIOHandler doUpdateIOEvent;
    public static event SearchingUDPHandler UDPSearchEvent;
    public static event AutoConfigEventHandler AutoConfigEvent;

    public static event ProtocolChangedHandler ProtocolChangedEvent;





    public static void OnProtocolChanged(int protocol)
    {
        ProtocolChangedEvent?.Invoke(protocol);
    }

    public static void OnAutoConfig(Int16 slot, AutoConfigStruct configStruct) 
    {
          AutoConfigEvent?.Invoke(slot, configStruct);
    }


    public static void UDPSearchProgess(int cntIndex) 
    {
          UDPSearchEvent?.Invoke(cntIndex);
    }


    /// <summary>
    /// 呼叫此函式,主介面和子介面將會發生異常
    /// </summary>
    public static void Raise(string exceptionSource, string message)
    {
          ExceptionEvent?.Invoke(exceptionSource, message);

    }

    /// <summary>
    /// 呼叫此函式搜尋到內頻IO
    /// </summary>
    public static void FindIO(CIO io)
    {
          FindIOEvent?.Invoke(io);
    }
    /// <summary>
    /// 模組初始化完成將呼叫此函式
    /// </summary>
    public static void ActivatedEvent(string id, IntPtr handle)
    {
          FormActivatedEvent?.Invoke(id, handle);
    }
    /// <summary>
    /// 搜尋到內頻IO
    /// </summary>
    public static void SearchProgress(CIO io)
    {
          SearchingEvent?.Invoke(io);
    }
    /// <summary>
    /// 更改時間位址
    /// </summary>
    public static void UpdateAddress(byte address)
    {
        updateAddressEvent?.Invoke(address);
    }
    /// <summary>
    /// 模組修改組態
    /// </summary>
    public static void ConfigEvent(int grade, string title, string message)
    {
          doConfigEvent?.Invoke(grade, title, message);
    }
    /// <summary>
    /// 模組修改組態 (模組 io 引發)
    /// </summary>
    public static void OnIOConfigEvent(CIO io, int grade, string title, string message)
    {
          ConfigEvent(grade, title, message);
    }
    /// <summary>
    /// 通知主程式更新IO
    /// </summary>
    public static void OnUpdateIOEvent(CIO io)
    {
          doUpdateIOEvent?.Invoke(io);
    }
  }

  /// <summary>
  /// 此類別為定期查詢I/O 使用指令的結構
  /// </summary>
  public class CmdDebug
  {
    /// <summary>
    /// 記錄檔原始名稱
    /// </summary>
    public string logName;
    /// <summary>
    /// 指令名稱
    /// </summary>
    public string cmdName;
    /// <summary>
    /// 轉換為Protocol ASCII 格式 的查詢 命令
    /// </summary>
    public string cmd;
    /// <summary>
    /// 轉換為Protocol ASCII 格式 的回應 命令
    /// </summary>
    public string rec;
    /// <summary>
    /// 未轉換為Protocol ASCII 格式 的原始 命令
    /// </summary>
    public string originalCmd;
    /// <summary>
    /// 未轉換為Protocol ASCII 格式 的原始 回應
    /// </summary>
    public string asciiRec;
    /// <summary>
    /// 指令類型設定兩組少資料的類型為 0 短指令 , 1 長指令
    /// </summary>
    public Int16 cmdType;
    /// <summary>
    /// 二進制回覆資料
    /// </summary>
    public string binaryRec;

    /// <summary>
    /// 啟用服務紀錄
    /// </summary>
    public bool enableService;
    /// <summary>
    /// 使用共用記憶體讀寫模式 
    /// </summary>
    public bool useSharedMemory;
    /// <summary>
    /// 此命令的資料類型
    /// </summary>
    public UseDataType dataType;
    /// <summary>
    /// 此命令讀取寄存器的起始位址型態
    /// </summary>
    public RegType registerType;
    /// <summary>
    /// 此命令讀取寄存器的起始位址
    /// </summary>
    public UInt16 refAddress;
    /// <summary>
    /// 此命令讀取資料占共用記憶體的位元組數
    /// </summary>
    public UInt16 dataSize;
    /// <summary>
    /// 讀取寄存器數
    /// </summary>
    public Int16 registerCount;
    /// <summary>
    /// 輸出之AITK, AOSH 此命令數值的資料型態
    /// </summary>
    public Int16 useTypeCode;
    /// <summary>
    /// AITK 使用數據格式
    /// </summary>
    public bool useDataFormat;

    /// <summary>
    /// 紀錄發出命令前的CPU時間
    /// </summary>
    public Int64 preSendTicks;
    /// <summary>
    /// 查詢命令週期
    /// </summary>
    public Int64 sendInterval;
    /// <summary>
    /// 查詢命令到接收回應的總時間(不含物件處理時間)
    /// </summary>
    public Int16 responseTime;

    /// <summary>
    /// 服務命令寄存器列表
    /// </summary>
    public List<MemoryReg> memRegList;



    public CmdDebug(string name)
    {
      cmdName = name;
      logName = string.Empty;
      cmd = string.Empty;
      rec = string.Empty;
      asciiRec = string.Empty;
      originalCmd = string.Empty;
      cmdType = 0;
      preSendTicks = 0;
      sendInterval = 0;
      responseTime = 0;

      useSharedMemory = false;
      binaryRec = string.Empty;
    }
  }


  /// <summary>
  /// 此類別為定期查詢I/O 使用記憶體的結構
  /// </summary>
  public class MemoryReg
  {
    /// <summary>
    /// 記記體名稱
    /// </summary>
    public string RegName;
    /// <summary>
    /// 記憶體類別
    /// </summary>
    public RegType regType;
    /// <summary>
    /// 記憶體參考位址
    /// </summary>
    public int RefAddress;
    /// <summary>
    /// 記憶體數量
    /// </summary>
    public int RegCount;
    /// <summary>
    /// OPC參考名稱
    /// </summary>
    public string TagName;
    /// <summary>
    /// 位置
    /// </summary>
    public string Location;
    /// <summary>
    /// 解釋
    /// </summary>
    public string Note;
    /// <summary>
    /// 資料型態
    /// </summary>
    public Int16 typeCode;
    /// <summary>
    /// 工程轉換
    /// </summary>
    public float Scaling;

    public MemoryReg(string name)
    {
      RegName = name;
    }
  }

  /// <summary>
  /// 此類別是 UDSTD 服務命令結構
  /// </summary>
  public class ServiceCmd
  {
    /// <summary>
    /// 搜尋順序 
    /// </summary>
    public Int16 searchIndex;
    /// <summary>
    /// 最後一次發訊息的時間
    /// </summary>
    public Int64 sendTime;
    /// <summary>
    /// 最後一次收訊息的時間
    /// </summary>
    public Int64 recTime;
    /// <summary>
    /// 命令最後發出到接收時間
    /// </summary>
    public Int64 interval;
    /// <summary>
    /// I/O 插槽位置
    /// </summary>
    public Int16 slotIndex;
    /// <summary>
    /// RS-485 網路位址 (HEX)
    /// </summary>
    public Int16 netAddress;
    /// <summary>
    /// 協定選擇 0:Modbus RTU , 1:LANNOTRA
    /// </summary>
    public Int16 useProtocol;
    /// <summary>
    /// 服務號碼
    /// </summary>
    public Int16 serviceIndex;
    /// <summary>
    /// 此服務類型 
    /// </summary>
    public Int16 serviceType;
    public string writeCmd;
    public string writeRec;
    public Int16 writeRegType;
    public Int16 writeRegOffset;
    public Int16 writeRegCount;
    public Int16 writeRegDataSize;
    public Int16 writeTypeCode;
    public byte writeStatus;

    public string readCmd;
    public string readRec;
    public Int16 readRegType;
    public Int16 readRegOffset;
    public Int16 readRegDataSize;
    public Int16 readRegCount;
    public Int16 readTypeCode;
    public byte readStatus;
    public UInt32 updateInterval;
    public Int16 recLen;
    public Int16 cmdPort;
    public Int16 timeOut;
    public Int16 useCheckSum;
    public Int16 retryCount;
    public bool serviceLock;
    public bool ifForceCmd;
    public UInt32 lastUpdateTime;
    public string serviceCmd;
    public string response;
    public byte serviceStatus;
    /// <summary>
    /// 記憶體結構列表
    /// </summary>
    public List<MemoryReg> MemoryRegList;
  }

  /// <summary>
  /// 此類別為 UDSTD 服務命令結構
  /// </summary>
  public class CmdStruct : System.Collections.CollectionBase
  {
    /// <summary>
    /// 增加服務命令
    /// </summary>
    public Int32 Add(ServiceCmd pI)
    {
      List.Add(pI);
      return Count;
    }

    /// <summary>
    /// 移除服務命令
    /// </summary>
    public Int32 RemoveAt(Int32 index)
    {
      // 檢查指定之 Index 是否超出集合範圍
      if (index >= Count) return -1;
      // 移除指定索引值的元素
      List.RemoveAt(index);
      return Count;
    }

    /// <summary>
    /// 存取指定索引值探訪模組
    /// </summary>
    public ServiceCmd this[Int32 index]
    {
      get
      {
        return (ServiceCmd)this.List[index];
      }
      set
      {
        this.List[index] = value;
      }
    }

  }

  /// <summary>
  /// 此類別為 I/O 模組結構
  /// </summary>
  public class IOStruct : System.Collections.CollectionBase
  {
    public string ID;
    public string Aliases = string.Empty;
    /// <summary>
    /// 模組韌體版本
    /// </summary>
    public string Firmware;
    /// <summary>
    /// 模組屬於之母模組韌體版本用於機殼模組
    /// </summary>
    public string ParentFirmware;
    /// <summary>
    /// 模組類型 用於機殼判別
    /// </summary>
    public Int16 moduleType;
    /// <summary>
    ///   主要/第二 協定
    ///  0   Generic ASCII only
    ///  1   Modbus RTU only
    ///  2   Modbus ASCII Only
    ///  3   Generic ASCII + Modbus RTU
    /// </summary>
    public Int16 supportedProtocol;
    /// <summary>
    /// 用來表示服務命令之模式 
    /// 0 為一般服務 , 1為進階服務
    /// </summary>
    public Int16 serviceCnt;
    public Int16 diCh;
    public Int16 doCh;
    public Int16 aiCh;
    public Int16 aoCh;
    public Int16 cfCh;
    public Int16 pwmCh;
    public Int16 slotCount;
    public Int16[] slotStatus;
    public bool autoConfig = false;
    public Int16 specialVer;
    public Int16 defaultDIActive;
    public bool hasDIActive;
    public bool supportRU;
    public bool ru87K = false;
    public bool remote8K = false;
    public bool hasDIFilter = false;
    public string ioDescr;
    public string moduleDLL;
    public string moduleNameSpace;
    public string moduleClass;
    public string configFirmware;
    public byte[] dioConfig = new byte[8];
    /// <summary>
    /// 輸出32位元計數值
    /// </summary>
    public bool support32BitDICounter = false;
    /// <summary>
    /// 由UDP或TCP回應 回應 此模組自動搜尋回應之名稱
    /// </summary>
    public string searchedIDResult = string.Empty;
    /// <summary>
    /// 服務命令結構
    /// </summary>
    public CmdStruct cmdList = new CmdStruct();

  }

  /// <summary>
  /// 此類別為 UDP 界面
  /// </summary>
  public class UDPInterface
  {
    public string AdapterName;
    /// <summary>
    /// 轉換器實體位址 IP
    /// </summary>
    public string MAC;
    /// <summary>
    /// 轉換器 IP 位址
    /// </summary>
    public string IP;

    public UDPInterface(string adapter, string macAddress, string ipAddress)
    {
      AdapterName = adapter;
      MAC = macAddress;
      IP = ipAddress;
    }
  }
  /// <summary>
  /// 此類別為 通訊介面
  /// </summary>
  public class ClientInterface : System.Collections.CollectionBase
  {
    /// <summary>
    /// 介面類型
    /// </summary>
    public Int16 interfaceType;
    /// <summary>
    /// 序列埠號
    /// </summary>
    public int portIndex;
    /// <summary>
    /// 其他通訊類別連線狀態
    /// </summary>
    public bool connectedState;
    /// <summary>
    /// COM通訊使用序列埠
    /// </summary>
    public SerialPort _IOPort;

    /// <summary>
    /// 通訊介面使用
    /// </summary>
    /// <param name="intface">通訊介面 0 COM / 1 TCP / 2 UDP</param>
    /// <param name="portNo">序列埠號</param>
    /// <param name="serial">通訊使用序列物件</param>
    public ClientInterface(Int16 intface, Int32 portNo, SerialPort serial)
    {
      interfaceType = intface;
      portIndex = portNo;
      if (intface < 1)
      {
        _IOPort = serial;
      }
    }

    /// <summary>
    /// 增加IO物件
    /// </summary>
    /// <param name="pI"></param>
    /// <returns></returns>
    public Int32 Add(CIO pI)
    {
      List.Add(pI);
      return Count;
    }

    /// <summary>
    /// 移除I/O物件
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Int32 RemoveAt(Int32 index)
    {
      // 檢查指定之 Index 是否超出集合範圍
      if (index >= Count) return -1;
      // 移除指定索引值的元素
      List.RemoveAt(index);
      return Count;
    }

    /// <summary>
    /// 存取指定索引值的CIO探訪模組
    /// </summary>
    public CIO this[Int32 index]
    {
      get
      {
        return (CIO)this.List[index];
      }
      set
      {
        this.List[index] = value;
      }
    }

  }

  /// <summary>
  /// 此類別為 I/O 模組通訊狀態紀錄 
  /// </summary>
  public class CIO
  {
    /// <summary>
    /// 此模組I/O 基本結構
    /// </summary>
    public IOStruct module = new IOStruct();
    /// <summary>
    /// 使用介面
    /// </summary>
    public Int16 useInterface;
    /// <summary>
    /// 此模組路由或 RS-485 網路位址
    /// </summary>
    public Int16 netAddress;
    /// <summary>
    /// 此模組在 I/O 模組類別陣列之位置
    /// </summary>
    public Int16 slotLocate;
    public Int16 useProtocol;
    public Int16 supportedProtocol;
    public Int16 eepSet_Protocol;
    public Int16 wantSetProtocol;
    public Int16 usePort;
    public Int32 useBaudrate;
    public Int16 useDataBit;
    public Int16 useParity;
    public Int16 useStopBit;
    public Int16 useChecksum;
    public string communicationParaStr;
    public Int16 parityIndex;
    /// <summary>
    /// 模組直接支援周邊匯流排 DI
    /// </summary>
    public List<MemoryReg> diRegs = new List<MemoryReg>();
    /// <summary>
    /// 模組直接支援周邊匯流排 DO
    /// </summary>
    public List<MemoryReg> doRegs = new List<MemoryReg>();
    /// <summary>
    /// 模組直接支援周邊匯流排 AI
    /// </summary>
    public List<MemoryReg> aiRegs = new List<MemoryReg>();
    /// <summary>
    /// 模組直接支援周邊匯流排 AO
    /// </summary>
    public List<MemoryReg> aoRegs = new List<MemoryReg>();
    /// <summary>
    /// 模組服務命令
    /// </summary>
    public List<CmdDebug> serviceList = new List<CmdDebug>();
    /// <summary>
    /// TCP 通訊類別
    /// </summary>
    public TcpClient tcpClient;
    /// <summary>
    /// TCP 通訊內容
    /// </summary>
    public NetworkStream netStream;
    /// <summary>
    /// 紀錄 IP
    /// </summary>
    public string IP;
    /// <summary>
    /// DHCP 使用狀態
    /// </summary>
    public short DHCP;
    /// <summary>
    /// 閉道
    /// </summary>
    public string Gateway;
    /// <summary>
    /// 子網域遮罩
    /// </summary>
    public string Mask;
    /// <summary>
    /// 實體位址
    /// </summary>
    public string MAC;
    /// <summary>
    /// TCP 服務埠號
    /// </summary>
    public Int32 tcpPort;
    /// <summary>
    /// 查詢命令逾時設定
    /// </summary>
    public Int16 useTimeout;
    /// <summary>
    /// 查詢命令失敗重試延遲秒數
    /// </summary>
    public Int16 delayTime;
    /// <summary>
    /// 查詢命令逾時重試次數
    /// </summary>
    public Int16 retry;
    /// <summary>
    /// 啟用模組服務命令記錄檔
    /// </summary>
    public Int16 ifDebug;
    /// <summary>
    /// 服務命令索引 (k)
    /// </summary>
    public Int16 cmdIndex;
    /// <summary>
    /// I/O 模組是否離線狀態
    /// </summary>
    public bool isOffline;
    /// <summary>
    /// I/O 模組是否為遠端模組
    /// </summary>
    public bool isRemote;
    /// <summary>
    /// I/O 模組是否已初始化 
    /// </summary>
    public bool isINIT;

    public short TT;
    public short FF;
    public short CC;
    /// <summary>
    /// 模組看門狗 timeout狀態
    /// </summary>
    public bool wdtTimeout;
    /// <summary>
    /// 使用八位元資料
    /// </summary>
    public bool useTerminal;
    /// <summary>
    /// 監控迴圈完成旗標與單次迴圈時間 (毫秒)
    /// </summary>
    public bool updateFinished = true;
    public double oneLoopTime;
    public double GetTicks() { return new HiResTimer().Value; }

    /// <summary>
    /// 開啟TCP Socket
    /// 
    /// </summary>
    /// <returns>True 連線成功</returns>
    public bool OpenTCP()
    {
      if (useInterface == (short)Var.INTERFACE.INTERNET_TCP)
      {
        try
        {
          tcpClient = new TcpClient();
          tcpClient.Connect(IP, tcpPort);
          netStream = tcpClient.GetStream();
          Thread.Sleep(10);
          return true;
        }
        catch(Exception)
        {
          tcpClient.Close();
          return false;
        }
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// 關閉 TCP Socket 連線
    /// </summary>
    public void CloseTCP()
    {
      if (useInterface == (short)Var.INTERFACE.INTERNET_TCP)
      {
        tcpClient.Close();
        if (netStream != null) netStream.Close();
      }

    }    

    /// <summary>
    /// 取得指令結構
    /// </summary>
    /// <param name="cmdName"></param>
    /// <param name="p"></param>
    /// <returns></returns>
    public bool GetServiceCmd(string cmdName, ref CmdDebug p)
    {
      bool hasCmd = false;
      if (serviceList.Count > 0)
      {
        foreach (CmdDebug tmp in serviceList)
        {
          if (tmp.logName == cmdName)
          {
            p = tmp;
            hasCmd = true; break;
          }
        }
      }
      return hasCmd;
    }
    /// <summary>
    /// 增加服務命令
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    public bool AddServiceCmd(CmdDebug p)
    {
      bool hasCmd = false;
      CmdDebug tmp = new CmdDebug(string.Empty);
      hasCmd = GetServiceCmd(p.logName, ref tmp);
      if (!hasCmd) serviceList.Add(p);
      return hasCmd;
    }
    /// <summary>
    /// 產生服務命令命令檔
    /// </summary>
    /// <param name="path">路徑</param>
    /// <param name="file">更新檔</param>
    /// <param name="id">模組 ID</param>
    public void SaveServiceCmd(string path, string file, string id)
    {
      List<string> outputCmd = new List<string>();
      List<string> debugCmd = new List<string>();
      System.IO.StreamWriter sWrite = new System.IO.StreamWriter(path + file, false, System.Text.Encoding.Default);
      System.IO.StreamWriter dWrite = new System.IO.StreamWriter(path + id + ".cs", false, System.Text.Encoding.Default);
      if (useProtocol == (short)Var.PROTOCOL.RTU)
      {
        outputCmd.Add("Command Name,Command Type,Command,Response,Function Code, Referent Address");
        debugCmd.Add("#region " + id);
        debugCmd.Add("case \"" + id + "\":");
        debugCmd.Add("hasCmd = false; ");
        debugCmd.Add("switch ( cmdTitle) ");
        debugCmd.Add("{");
        if (serviceList.Count > 0)
        {
          foreach (CmdDebug tmp in serviceList)
          {
            debugCmd.Add("case \"" + tmp.logName + "\":");
            string[] strArray = tmp.cmd.Split(' ');
            string cmd = string.Empty;
            for (int i = 0; i < strArray.Length - 2; i++)
              if (i == strArray.Length - 3) cmd += strArray[i];
              else cmd = cmd + strArray[i] + " ";

            if (strArray[1] == "46")
            {
              debugCmd.Add("functionCode = 0x" + strArray[1] + ";");
              debugCmd.Add("refAddr = 0x" + strArray[2] + ";");
              debugCmd.Add("rawCmd = \"" + cmd + "\";");
              outputCmd.Add(tmp.logName + "," + tmp.cmdType.ToString() + "," + tmp.cmd + "," + tmp.rec);
            }
            else
            {
              debugCmd.Add("functionCode = 0x" + strArray[1] + ";");
              debugCmd.Add("refAddr = " + (Convert.ToUInt16(strArray[2] + strArray[3], 16) + 1).ToString() + ";");
              debugCmd.Add("rawCmd = \"" + cmd + "\";");
              outputCmd.Add(tmp.logName + "," + tmp.cmdType.ToString() + "," + tmp.cmd + "," + tmp.rec + ","
                + strArray[1] + "," + (Convert.ToUInt16(strArray[2] + strArray[3], 16) + 1).ToString());
            }
            debugCmd.Add("break;");
          }
        }
        debugCmd.Add("}");
        debugCmd.Add("break;");
        debugCmd.Add("#endregion " + id);

        foreach (var tmp in debugCmd) dWrite.WriteLine(tmp);
        foreach (var tmp in outputCmd) sWrite.WriteLine(tmp);
      }
      dWrite.Flush();
      dWrite.Close();
      sWrite.Flush();
      sWrite.Close();
    }
  }
  /// <summary>
  /// 此類別為 I/O 槽配置類型
  /// </summary>
  public class SlotIO
  {
    public Int16[] id = new Int16[8];
    public Int16[] type = new Int16[8];
  }
  /// <summary>
  /// 此類別為 I/O 類比輸入模組資料型態顯示
  /// </summary>
  public class TypeCodeTable
  {
    public byte _type;
    public TypeCodeTable(byte type)
    {
      _type = type;
    }
    public override string ToString()
    {
      return Var.gsRangeCode[_type];
    }
  }
}
