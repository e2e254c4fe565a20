using Norvirex.Common.DeviceControl;

namespace Norvirex.IO
{
    /// <summary>
    /// The values equal System.Net.Sockets.SocketOptionLevel, with Socket = 65535 (0xFFFF). A cast
    /// keeps the meaning, so don't renumber these.
    /// </summary>
    public enum BrSocketOptionLevel
    {
        //
        // 概要:
        //     ソケット オプションはインターネット プロトコル (IP) レベルに適用されます。
        IP = 0,
        //
        // 概要:
        //     ソケット オプションは伝送制御プロトコル (TCP) プロトコル レベルに適用されます。
        Tcp = 6,
        //
        // 概要:
        //     ソケット オプションはユーザー データグラム プロトコル (UDP) レベルに適用されます。
        Udp = 17,
        //
        // 概要:
        //     ソケット オプションはインターネット プロトコル バージョン 6 (IPv6) プロトコル
        //     レベルに適用されます。
        IPv6 = 41,
        //
        // 概要:
        //     ソケット オプションは、System.Net.Sockets.Socket レベルに適用されます。
        Socket = 65535
    }

    /// <summary>
    /// The values equal System.Net.Sockets.SocketType, including Unknown = -1, so a cast maps one
    /// enum to the other.
    /// </summary>
    public enum BrSocketType
    {
        /// <summary>
        /// -1 as a 32-bit signed int has every bit set, which is the hex shown.
        /// </summary>
        Unknown = -1, // 0xFFFFFFFF
        //
        // 概要:
        //     接続指向の信頼性の高い順序付けされたバイト ストリーム全二重転送をサポートします。
        Stream = 1,
        //
        // 概要:
        //     データグラムと呼ばれる自己完結型のメッセージでデータを移動させます。データグラムはネットワーク上で失われる場合がありますが、到着したデータグラムに関しては、完結性と非破損性は保証されます。
        //     すべてのデータグラム受信エラーを処理しないで、データグラム全体を受信する場合は、このソケットの種類は信頼性の低いストリーム プロトコルの種類 (UDP
        //     など) と一致します。
        Dgram = 2,
        //
        // 概要:
        //     基本の転送プロトコルへのアクセスをサポートします。この種類のソケットを使用する場合は、インターネット制御メッセージ プロトコル
        //     (ICMP) や IGMP などのプロトコルを使用してトランスポート プロバイダとの通信を行うことができます。
        Raw = 3,
        //
        // 概要:
        //     コネクションレス型、メッセージ指向、および確実に配信されるメッセージを提供し、データは送信された順番に受信されます。Rdm
        //     はコネクションレス型プロトコルですが、Rdm は信頼性の高い配信を行います。アプリケーション開発者は、2 つ以上のアプリケーションに対して信頼性の高い接続を確立するため
        //     に Rdm ソケットを選びます。
        Rdm = 4,
        //
        // 概要:
        //     境界のないプロトコルに使用されます。
        Seqpacket = 5
    }
}
