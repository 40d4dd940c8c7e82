using UnityEngine;

/// <summary>
/// Grid and chip sizes shared by DecodeMap and BuildMap.
/// </summary>
public class MapStatus : MonoBehaviour
{
    //マップ横幅
    public const int MAP_WIDTH = 30;
    //マップ縦幅
    public const int MAP_HEIGHT = 10;
    //元テクスチャのUnityワールド座標系での大きさ
    public const float MAPCHIP_SIZE = 0.64f;
    //各マップテキストファイルが置かれている場所を指定
    public const string MAP_FILE_LOCATION = "/Resources/Map/";
}
