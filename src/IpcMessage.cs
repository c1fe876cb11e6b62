/*
 * Carries a call from one process to another. The object lives in the receiving process, and a
 * caller elsewhere invokes Send through .NET Remoting. Send then turns the arguments into an event
 * for the receiving process's own handlers.
 */
using System;

namespace Magjector
{
    /// <summary>
    /// 別プロセスのメソッドを呼ぶためのオブジェクト
    /// </summary>
    public class IpcMessage : MarshalByRefObject
    {
        /// <summary>呼び出しをハンドリングするイベント</summary>
        public event CallEventHandler OnReceive;

        /// <summary>呼び出し元プロセスから呼ばれるメソッド</summary>
        public void Send(string[] filePaths, bool presentationMode, bool operationManual)
        {
            // If no handler is subscribed, the call is dropped without any error.
            if (OnReceive != null)
                OnReceive(new IpcMessageEventArgs(filePaths, presentationMode, operationManual));
        }

        /// <summary>with remoting</summary>
        public override object InitializeLifetimeService()
        {
            // Returning a null lease keeps the remoted object alive for the whole process lifetime
            // instead of letting it expire after idle time.
            return null;
        }

        /// <summary>呼び出しをハンドリングするイベントハンドラ</summary>
        public delegate void CallEventHandler(IpcMessageEventArgs arg);

        /// <summary>呼出し引数</summary>
        public class IpcMessageEventArgs : EventArgs
        {
            /// <summary>呼出し元との共有ファイルパス</summary>
            public string[] FilePaths { get; set; }

            /// <summary>プレゼンテーションモードフラグ</summary>
            public bool PresentationMode { get; set; }

            /// <summary>操作マニュアル表示フラグ</summary>
            public bool OperationManual { get; set; }

            /// <summary>コンストラクタ</summary>
            public IpcMessageEventArgs(string[] filePaths, bool presentationMode, bool operationManual)
            {
                FilePaths = filePaths;
                PresentationMode = presentationMode;
                OperationManual = operationManual;
            }
        }
    }
}
