using System;
using System.IO;
using System.Runtime.Serialization;

namespace Norvirex.Common.DeviceControl
{
[Serializable]
    public class BrScanImage : IDisposable
    {
        [Serializable]
        public class ImageCornerInfo
        {
            public int LeftTopX = 0;
            public int LeftTopY = 0;
            public int LeftBottomX = 0;
            public int LeftBottomY = 0;
            public int RightTopX = 0;
            public int RightTopY = 0;
            public int RightBottomX = 0;
            public int RightBottomY = 0;
        };

        

        /// <summary>
        /// The file must have been written by the Serialize extension, which uses the same
        /// DataContractSerializer type. The method returns null if the file holds a different type.
        /// </summary>
        public static BrScanImage Deserialize(string filepath)
        {
            using (var stream = new FileStream(filepath, FileMode.Open, FileAccess.Read))
            {
                var serializer = new DataContractSerializer(typeof(BrScanImage));
                var d = serializer.ReadObject(stream);
                return d as BrScanImage;
            }
        }

        public void Dispose()
        {
            // Only the pixel buffer is released; the object stays usable afterwards and Data is
            // null.
            Data = null;
        }

        // 二次元データの列が上から数えての Nライン目から始まっているかどうか
        // 0の場合、0ラインから始まる
        // 1の場合、1ラインから始まる（リアルタイムスキャン時のみ起こり得る。全量スキャンの場合常に0）
        public int PageIndex;

        // 順方向、逆方向フラグ
        // True : 逆
        // False： 順 
        public bool ReverseOrder;

        // <summary>
        // スキャンのドキュメントサイズ
        // スキャンに設定したドキュメントサイズを取得する。
        // モノクロ全量スキャン、モノクロリアルタイムスキャン、カラー全量スキャン、カラーリアルタイムスキャン、
        // 超解像スキャン、イメージ補正スキャンの場合：「母材サイズ調整」前のサイズ。
        // コンテンツサイズスキャンの場合:「母材サイズ調整」前のサイズ。
        // <para>ドキュメントサイズがわからない場合は、0を渡す</para>
        public Norvirex.Common.Device.BrMediaSize documentSize;

        // <summary>
        // スキャンで実際にスキャンした画像サイズの幅（ピクセル）
        // <para>スキャンのテストモードHWで、かつコンテンツサイズスキャンの場合のみ0以上が入る</para>
        // </summary>
        public int RealScanWidth;
        // <summary>
        // スキャンで実際にスキャンした画像サイズの高さ（ピクセル）
        // <para>スキャンのテストモードHWで、かつコンテンツサイズスキャンの場合のみ0以上が入る</para>
        // </summary>
        public int RealScanHeight;

        /// <summary>
        /// Image data
        /// </summary>
        public byte[] Data;

        /// <summary>
        /// Image width.
        /// </summary>
        public int Width;

        /// <summary>
        /// Image height.
        /// </summary>
        public int Height;

        /// <summary>
        /// 1ラインの大きさ(バイト数単位)
        /// </summary>
        public int Stride;

        /// <summary>
        /// ラインデータの本数
        /// </summary>
        public int LineCount;

        /// <summary>
        /// Image format.
        /// </summary>
        public BrScanCommandParameters.BrScanImageDataFormat Format;

        // <summary>
        // Image corner info.
        // </summary>
        public ImageCornerInfo CornerInfo;
    }
}
