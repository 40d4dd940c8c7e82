/*
 * Reads a text map file into a flat grid of tile types, with one character per cell, read row by
 * row, for MapBuilder to place. MapStatus supplies the grid size and the folder under the
 * application data path.
 */
using System.IO;
using System.Text;
using UnityEngine;

public enum Map_type
{
    MAP_NONE,//.
    MAP_WALL_SQUARE,//f
    MAP_PLAYER,//p
    MAP_EGG,//e
    MAP_SWITCH,//s
    MAP_SWITCH_REVERSE,//S
    MAP_NEEDLE,//n
    MAP_GOAL,//g
    MAP_BOX,//b
}

public class FileDecoder : MonoBehaviour
{
    public static Map_type[] DecodeMap(string file_name)
    {
        // Cells that are never written keep the enum default MAP_NONE, so a file with fewer than
        // MAP_HEIGHT lines leaves the bottom rows empty.
        Map_type[] mapdata = new Map_type[MapStatus.MAP_WIDTH * MapStatus.MAP_HEIGHT];
          
        FileInfo fi = new FileInfo(Application.dataPath + MapStatus.MAP_FILE_LOCATION + file_name);
        using (StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8))
        {
            string line;
            int lineno = 0;
            while ((line = sr.ReadLine()) != null)
            {
                for (int i = 0; i < MapStatus.MAP_WIDTH; i++)
                {
                    // The grid is row-major, so cell (x, y) is at y * MAP_WIDTH + x. Each line
                    // must hold at least MAP_WIDTH characters, and anything beyond that is
                    // ignored.
                    mapdata[lineno * MapStatus.MAP_WIDTH + i] = DecodeMapType(line[i]);
                }
                lineno++;
                if (MapStatus.MAP_HEIGHT <= lineno) break;
            }
        }
        return mapdata;
    }

    private static Map_type DecodeMapType(char c)
    {
        if (c == '.') return Map_type.MAP_NONE;
        if (c == 'f') return Map_type.MAP_WALL_SQUARE;
        if (c == 'p') return Map_type.MAP_PLAYER;
        if (c == 'e') return Map_type.MAP_EGG;
        if (c == 's') return Map_type.MAP_SWITCH;
        if (c == 'S') return Map_type.MAP_SWITCH_REVERSE;
        if (c == 'n') return Map_type.MAP_NEEDLE;
        if (c == 'g') return Map_type.MAP_GOAL;
        if (c == 'b') return Map_type.MAP_BOX;

        // Any unlisted character, a space included, becomes an empty cell.
        return Map_type.MAP_NONE;
    }
}
