/*
 * Defines the contract between a storage plugin and its host. A module hands out a factory; the
 * factory is set up with a virtual directory list and manager, builds request handler objects for
 * session contexts, and reports per-directory status. Handlers return each outcome as a GladResult
 * and push listing entries, read data and completions back through IStorageSessionCtx. Small value
 * classes carry node metadata, lock ids, open-read sizes and free-form commands. GladResult pairs
 * a code with an optional description and exception, and renders all three as a short XML
 * fragment.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;

namespace Tallanor.Plugin
{
    public interface IStoragePluginModule
    {
        IStoragePluginFactory GetStoragePluginFactory();
        string PluginFQDN {get;}
        string PluginDescription {get;}
    }

    public interface IStoragePluginFactory
    {
        /// <summary>
        /// The return type is object, so a caller must cast the result to reach the handler
        /// interfaces declared below.
        /// </summary>
        object CreateNewRequestHandler(IStorageSessionCtx Ctx);

        /// <summary>
        /// The list is an untyped ArrayList, so the element type is not enforced here and each
        /// consumer must know and cast it.
        /// </summary>
        GladResult Initialize(ArrayList VDirList, IVirtualDirectoryMgr VDirMgr);

        GladResult OnConfigChange(ArrayList VDirList);

        string ProviderId {get;}

        GladVDirStatus GetVDirStatus(string VDirName);
    }

    /// <summary>
    /// Values are numbered explicitly, and an unset field of this type reads as Unknown because
    /// that member is 0.
    /// </summary>
    public enum GladVDirStatus
    {
        Unknown = 0,
        Logining = 1,
        LoginFailed = 2,
        LoginDone = 3,
        BadVDir = 4,
        FactoryNotAvaliable = 5,
        VDirNotAvaliable = 6
    }

    /// <summary>
    /// Pairs the outcome of opening a file for reading with its size. The size is an int, so a size
    /// above Int32.MaxValue cannot be carried here.
    /// </summary>
    public class OpenReadResult
    {
        public GladResult m_Result = GladResult.Result(GladResultCode.Success, null, null);
        public int m_Size = -1;

        public OpenReadResult(GladResult Result, int Size)
        {
            m_Result = Result;
            m_Size = Size;
        }

    }

    public interface IStoragePluginRequestHandler
    {
        GladResult BeginRequest();

        GladResult EndRequest();

        GladResult ListDirectory(string Uri);

        GladResult CreateDirectory(string Uri);
        
        GladResult RemoveDirectory(string Uri);

        GladResult DeleteFile(string Uri);

        GladResult Move(string SrcUri, string DstUri, bool Overwrite);

        /// <summary>
        /// Offset and Length are UInt32, so one write window cannot start or extend past 4 GiB of
        /// addressable range.
        /// </summary>
        GladResult OpenFileForWrite(string Uri, bool Overwrite, UInt32 Offset, UInt32 Length);

        /// <summary>
        /// DataSize says how many bytes of Data count, because the array may be longer than the
        /// payload.
        /// </summary>
        GladResult Write(byte[] Data, UInt32 DataSize);

        GladResult CloseWrite();

        /// <summary>
        /// Returns OpenReadResult rather than GladResult so the size travels with the open outcome.
        /// </summary>
        OpenReadResult OpenFileForRead(string Uri, UInt32 Offset, UInt32 Length);

        /// <summary>
        /// Takes no buffer and returns only a status. The only path for bytes declared in this file
        /// is the session context's OnReadData.
        /// </summary>
        GladResult Read();

        /// <summary>
        /// Commands outside the fixed methods arrive as a PluginCmd. Output goes back in that
        /// object's ResultData and ResultDataSize fields.
        /// </summary>
        GladResult DefCmdHandler(PluginCmd Cmd);
    }

    /// <summary>
    /// Carries the lock id alongside the outcome, so a failed lock can still report its GladResult
    /// while the id stays null.
    /// </summary>
    public class TallanorLockResult
    {
        private string m_LockId;
        private GladResult m_Result = GladResult.Result(GladResultCode.Success, null, null);

        public TallanorLockResult(GladResult Result, string LockId)
        {
            m_Result = Result;
            m_LockId = LockId;
        }

        public GladResult Result
        {
            get{
                return m_Result;
            }
            set{
                m_Result = value;
            }
        }

        public string LockId
        {
            get{
                return m_LockId;
            }
            set{
                m_LockId = value;
            }
        }
    }

    public interface IStoragePluginInterfaceExt
    {
        TallanorLockResult Lock(string Uri);

        /// <summary>
        /// LockId is the value handed out in a TallanorLockResult by Lock or LockRange.
        /// </summary>
        GladResult Unlock(string Uri, string LockId);

        /// <summary>
        /// Begin is UInt64 but Length is UInt32, so a range can start anywhere in a large file but
        /// spans at most 4 GiB.
        /// </summary>
        TallanorLockResult LockRange(string Uri, UInt64 Begin, UInt32 Length);
    }

    public interface IStorageSessionCtx
    {
        string GetRequestHdr(string name);

        /// <summary>
        /// The size is passed as a UInt64 beside the node instead of being read from the node's two
        /// Int32 size fields.
        /// </summary>
        bool AddDirectoryItem(GladNodeInfo FInfo, UInt64 Size, byte [] VendorData);

        bool EndDirList();

        GladResult OnReadData(byte[] Data, UInt32 DataSize);

        /// <summary>
        /// Delivers a final result together with opaque result bytes whose format this interface
        /// does not define.
        /// </summary>
        void OnOperationComplete(GladResult gResult, byte[] OperationResult);

        byte [] VendorData{get;}

        byte [] ParentVendorData{get;}
    }

    /// <summary>
    /// Cmd reads "UnknownCmd" when no name is set. The two size fields are separate from the array
    /// lengths and are not kept in step by this class.
    /// </summary>
    public class PluginCmd
    {
        public string Cmd = "UnknownCmd";
        public byte[] ParameterData;
        public UInt32 ParameterDataSize;

        public byte[] ResultData;
        public UInt32 ResultDataSize;
    }

    /// <summary>
    /// Holds the size as two Int32 fields. Only the name-and-size constructor sets one of them
    /// (SizeLow), and the FileInfo constructor does not copy the file length, so both stay 0 until
    /// a caller sets them.
    /// </summary>
    public class GladNodeInfo
    {
        string m_Name;
        Int32 m_SizeLow;
        Int32 m_SizeHi;

        /// <summary>
        /// Name-only nodes report Normal. The FileInfo and DirectoryInfo constructors replace this
        /// with the file system's attributes, which include the Directory flag for a directory.
        /// </summary>
        FileAttributes m_Attributes = FileAttributes.Normal;
        /// <summary>
        /// A node built from a name alone carries the time it was built in these fields until a
        /// caller sets them.
        /// </summary>
        DateTime m_CreationTimeUtc = DateTime.UtcNow;
        DateTime m_LastWriteTimeUtc = DateTime.UtcNow;

        public GladNodeInfo(string name)
        {
            m_Name = name;
        }

        /// <summary>
        /// The value goes into SizeLow unchanged, so a negative argument is stored as is and
        /// SizeHigh stays 0.
        /// </summary>
        public GladNodeInfo(string name, Int32 size)
        {
            m_Name = name;
            m_SizeLow = size;
        }

        public GladNodeInfo(System.IO.FileInfo f)
        {
            m_Name = f.Name;
            m_Attributes = f.Attributes;
            m_CreationTimeUtc = f.CreationTimeUtc;
            m_LastWriteTimeUtc = f.LastWriteTimeUtc;
        }

        public GladNodeInfo(System.IO.DirectoryInfo f)
        {
            m_Name = f.Name;
            m_Attributes = f.Attributes;
            m_CreationTimeUtc = f.CreationTimeUtc;
            m_LastWriteTimeUtc = f.LastWriteTimeUtc;
        }

        public string Name
        {
            get{
                return m_Name;
            }
            set{
                m_Name = value;
            }
        }
        
        public FileAttributes Attributes
        {
            get{
                return m_Attributes;
            }
            set{
                m_Attributes = value;
            }
        }

        public DateTime CreationTimeUtc
        {
            get{
                return m_CreationTimeUtc;
            }
            set{
                m_CreationTimeUtc = value;
            }
        }

        public DateTime LastWriteTimeUtc
        {
            get{
                return m_LastWriteTimeUtc;
            }
            set{
                m_LastWriteTimeUtc = value;
            }
        }

        public Int32 SizeLow
        {
            get
            {
                return m_SizeLow;
            }
            set
            {
                m_SizeLow = value;
            }
        }

        public Int32 SizeHigh
        {
            get
            { 
                return m_SizeHi;
            }
            set
            {
                m_SizeHi = value;
            }
        }
    }

    /// <summary>
    /// The description has no public getter, so it can be read back only through ToString.
    /// </summary>
    public class GladResult
    {
        GladResultCode m_ResultCode;
        Exception m_LastException = null;
        string m_Description = null;

        public GladResultCode ResultCode
        {
            get
            {
                return m_ResultCode;
            }
            set
            {
                m_ResultCode = value;
            }
        }

        public Exception LastException
        {
            get
            {
                return m_LastException;
            }
            set
            {
                m_LastException = value;
            }
        }
        
        public GladResult(GladResultCode Code)
        {
            m_ResultCode = Code;
        }

        public GladResult(GladResultCode Code, string Desc)
        {
            m_ResultCode = Code;
            m_Description = Desc;
        }

        /// <summary>
        /// Any exception passed without an explicit code is recorded as HasException.
        /// </summary>
        public GladResult(Exception e)
        {
            m_ResultCode = GladResultCode.HasException;
            m_LastException = e;
        }

        /// <summary>
        /// Lets a caller keep a specific code, such as Fail, while still attaching the exception.
        /// </summary>
        public GladResult(GladResultCode Code, Exception e)
        {
            m_ResultCode = Code;
            m_LastException = e;
        }

        public GladResult(string Desc, Exception e)
        {
            m_ResultCode = GladResultCode.HasException;
            m_LastException = e;
            m_Description = Desc;
        }

        public GladResult(GladResultCode code, string Desc, Exception e)
        {
            m_ResultCode = code;
            m_LastException = e;
            m_Description = Desc;
        }


        static public GladResult Result(GladResultCode code, string desc, Exception e)
        {
            return new GladResult(code, desc, e);
        }

        static public GladResult ExceptionResult(Exception e)
        {
            return new GladResult(e);
        }

        /// <summary>
        /// Equivalent to Result(GladResultCode.Fail, desc, null).
        /// </summary>
        static public GladResult Failed(string desc)
        {
            return new GladResult(GladResultCode.Fail, desc, null);
        }

        /// <summary>
        /// Each of these static properties builds a new instance on every access. Because
        /// ResultCode and LastException are settable, changing one returned object never alters
        /// another.
        /// </summary>
        static public GladResult Success
        {
            get
            {
                return new GladResult(GladResultCode.Success);
            }
        }

        static public GladResult Fail
        {
            get
            {
                return new GladResult(GladResultCode.Fail);
            }
        }

        static public GladResult Pending
        {
            get
            {
                return new GladResult(GladResultCode.Pending);
            }
        }

        static public GladResult True
        {
            get
            {
                return new GladResult(GladResultCode.True);
            }
        }

        static public GladResult False
        {
            get
            {
                return new GladResult(GladResultCode.False);
            }
        }

        static public GladResult OpenStreamFailed
        {
            get
            {
                return new GladResult(GladResultCode.OpenStreamFailed);
            }
        }

        static public GladResult NoEnoughData
        {
            get
            {
                return new GladResult(GladResultCode.NoEnoughData);
            }
        }

        static public GladResult PartialContent
        {
            get
            {
                return new GladResult(GladResultCode.PartialContent);
            }
        }
        

        /// <summary>
        /// True only for the Success code. True, Complete, PartialContent and Pending all give
        /// false, so for example a PartialContent result is not counted as succeeded here.
        /// </summary>
        public bool Succeeded
        {
            get
            {
                if (GladResultCode.Success == m_ResultCode)
                    return true;
                
                return false;
            }
        }
        
        public bool IsPending
        {
            get
            {
                if (GladResultCode.Pending == m_ResultCode)
                    return true;
                
                return false;
            }

        }

        /// <summary>
        /// The description and exception message are escaped, so a '&lt;' or '&amp;' in them keeps
        /// the text well-formed XML.
        /// </summary>
        public override string ToString()
        {
            // Every element is always written, and a null part produces an empty one. For example,
            // GladResult.Fail renders as
            // <GladResult><ResultCode>Fail</ResultCode><Description></Description><Exception></Exception></GladResult>,
            // with the code written as its enum name.
            StringBuilder strBuilder = new StringBuilder();

            strBuilder.AppendFormat("<GladResult><ResultCode>{0}</ResultCode>", m_ResultCode);

            if(m_Description != null)
            {
                strBuilder.AppendFormat("<Description>{0}</Description>", System.Security.SecurityElement.Escape(m_Description));
            }
            else
            {
                strBuilder.AppendFormat("<Description></Description>");
            }

            if(m_LastException != null)
            {
                // Only the exception's Message is written. The stack trace, type and any inner
                // exception are left out.
                strBuilder.AppendFormat("<Exception>{0}</Exception></GladResult>", System.Security.SecurityElement.Escape(m_LastException.Message));
            }
            else
            {
                strBuilder.AppendFormat("<Exception></Exception></GladResult>");
            }

            return strBuilder.ToString();
        }
    }

    /// <summary>
    /// A field of this type that is never assigned reads as Success, since that member is 0. Every
    /// GladResult constructor assigns a code explicitly.
    /// </summary>
    public enum GladResultCode
    {
        Success = 0,
        Fail = 1,
        Pending = 2,
        True = 3,
        False = 4,
        Complete = 5,

        RetryWithFullBody = 6,
        InvalidUri = 7,
        PartialContent = 8,
        OpenStreamFailed = 9,
        NoEnoughData = 10,

        HasException = 11
    }

    public interface IVirtualDirectoryMgr
    {
        /// <summary>
        /// Looks up the factory by virtual directory name. This lets one directory's code reach the
        /// factory that serves another directory.
        /// </summary>
        IStoragePluginFactory GetVDirPluginFactory(string VDirName);
        
        IVirtualDirectory GetVirtualDirectory(string VDirName);
    }

    public interface IVirtualDirectory
    {
        string VDirName
        {
            get;
        }
        
        string ProviderId
        {
            get;
        }

        string SafeCardId
        {
            get;
        }

        /// <summary>
        /// Settings are fetched by name string, and the interface does not define which names exist
        /// or what a missing name returns.
        /// </summary>
        string GetVDirConfigValue(string ConfigName);
        string GetSafeCardFieldValue(string ConfigName);
    }
}
