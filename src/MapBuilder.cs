/*
 * Builds the stage at scene start. It decodes map<stageNum>.txt, instantiates one prefab per
 * non-empty cell under the container, then links the player to the egg, the camera to the player
 * and each switch to the rotater.
 */
using UnityEngine;

public class MapBuilder : MonoBehaviour
{
    [SerializeField]
    private Transform container;

    [SerializeField]
    private GameObject[] MapChip_set;

    [SerializeField]
    private MapRotater rotater;

    [SerializeField]
    private CameraScroll scroll;

    /// <summary>
    /// Static, so it survives scene reloads; Goal advances it and the title screen resets it to 1.
    /// </summary>
    public static int stageNum = 1;

    // Start is called before the first frame update
    void Start()
    {
        Map_type[] mapdata = FileDecoder.DecodeMap("map" + stageNum.ToString() + ".txt");
        BuildMap(mapdata);
    }

    /// <summary>スクリプト(FileDecoder.cs)で作成したデータを元にMapを作る．
    /// <para>InputMap情報に基づきToolBoxに用意されているMapChipを配置する．</para>
    /// </summary>
    private void BuildMap(Map_type[] mapdata)
    {
        // This is the top-left cell position: with 30 by 10 cells of 0.64, it is (-9.6, 3.2), so
        // cell (29, 9) lands at (8.96, -2.56).
        Vector2 StartPos = new Vector2(-MapStatus.MAP_WIDTH, MapStatus.MAP_HEIGHT) * MapStatus.MAPCHIP_SIZE / 2;

        PlayerController player = null;
        EggController egg = null;

        for (int y = 0; y < MapStatus.MAP_HEIGHT; y++)
        {
            for (int x = 0; x < MapStatus.MAP_WIDTH; x++)
            {
                int apply = (int)mapdata[y * MapStatus.MAP_WIDTH + x];

                //MAP_NONEなら何もしない．
                if (apply == (int)Map_type.MAP_NONE) continue;

                // The enum value indexes MapChip_set, so the prefabs must be ordered like
                // Map_type.
                GameObject go = Instantiate(MapChip_set[apply], container);
                go.transform.localPosition = new Vector2(x * MapStatus.MAPCHIP_SIZE, - y * MapStatus.MAPCHIP_SIZE) + StartPos;
                if(go.GetComponent<PlayerController>() != null)
                {
                    player = go.GetComponent<PlayerController>();
                }

                if (go.GetComponent<EggController>() != null)
                {
                    egg = go.GetComponent<EggController>();
                }

                if (go.GetComponent<GravitySwitch>() != null)
                {
                    go.GetComponent<GravitySwitch>().rotater = rotater;
                }
            }
        }

        // The map must contain a player and an egg, or this throws; if there are several, the last
        // one scanned is used.
        player.egg = egg.gameObject;
        scroll.target = player.transform;
    }

}
