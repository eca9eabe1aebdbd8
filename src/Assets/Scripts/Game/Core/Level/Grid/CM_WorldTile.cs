using UnityEngine;

public class CM_WorldTile : MonoBehaviour 
{
    // Struct used to export tile information.
    public struct ExportData
    {
        // Tile coordinates.
        public Vector2 m_expTileCoord;
        public float  m_expTileProperty;
    }

    // Identifica la proprietà dei nodi presenti in questo tile.
    // Esempio : 0.5f -> meno probabili, 1.0f -> probabilità normale, ecc.
    public CM_WorldTile.ExportData m_exportData;

    // Coordinate della tile.
    public Vector2 m_vTileCoord;

    private bool m_bLeftWall;
    private bool m_bTopWall;
    private float m_fTileProperty;

    public float TileProperty { get { return m_fTileProperty; } set { m_fTileProperty = value; m_exportData.m_expTileProperty = value; } }
    public bool HasLeftWall { get { return m_bLeftWall; } set { m_bLeftWall = value; } }
    public bool HasTopWall { get { return m_bTopWall; } set { m_bTopWall = value; } }

    public void OnEnable()
    {
    }

    public void Awake()
    {
        // Tags.
        string strTagWall = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_ENABLE];
        string strTagNoWall = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_INVISIBLE];

        // Stabilisce la presenza dei muri sinistro e superiore della cella.
        m_bLeftWall = false;
        GameObject pLeftWall = CM_Utils.FindInChildren(gameObject, "left-wall");
        if (pLeftWall != null)
        {
            if (pLeftWall.tag == strTagWall || pLeftWall.tag == strTagNoWall)
            {
                m_bLeftWall = true;
            }
        }

        m_bTopWall = false;
        GameObject pTopWall = CM_Utils.FindInChildren(gameObject, "top-wall");
        if (pTopWall != null)
        {
            if (pTopWall.tag == strTagWall || pTopWall.tag == strTagNoWall)
            {
                m_bTopWall = true;
            }
        }

        // Inizializzare i dati da esportare (le coordinate e tutto il resto sono già assegnate)
        m_exportData.m_expTileCoord = m_vTileCoord;

        enabled = false;
    }
}
