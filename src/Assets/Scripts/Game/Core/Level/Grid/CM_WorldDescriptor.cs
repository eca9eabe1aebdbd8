using UnityEngine;
using System;
using System.Collections.Generic;

public class CM_WorldDescriptor : CM_LevelObject
{
	public enum GridType
    {
        TYPE_SMALL,
        TYPE_MEDIUM,
        TYPE_BIG
    }

    // Dimensione in unità di gioco di ciascuna cella.
    public static Vector2 m_vCellSize = new Vector2(2, 2); 

    private GridType        m_eType;
    private List<CM_WorldTile> m_vWorldTiles;
    private Vector2         m_vGridSize;
    private float           m_vGridDiagonal;
    
    // Numero righe e colonne di cui è composta la griglia di gioco.
    public int m_iRowsCount = 6;
    public int m_iColumnsCount = 10;

    // Spessore dei bordi che delimitano le celle.
    public float m_fCellBorder = 0.6f;

    // Proprietà
    public GridType SizeType    { get { return m_eType;             } }
    public int      CellsCount  { get { return m_iRowsCount * m_iColumnsCount; } }
    public int      RowsCount   { get { return m_iRowsCount;        } }
    public int      ColumnsCount{ get { return m_iColumnsCount;     } }
    public static Vector2 CellSize    { get { return m_vCellSize; } set { m_vCellSize = value; } }
    public Vector2  GridSize    { get { return m_vGridSize;         } }
    public float    GridDiagonal{ get { return m_vGridDiagonal;     } }
    public Vector3  GridWorldPosition { get { return transform.position; } }
    public Vector3  PortraitTopLeftCorner     { get { return FromGridToWorldPosition(new Vector3(0, 0, 0));                                                } }
    public Vector3  PortraitTopRightCorner    { get { return FromGridToWorldPosition(new Vector3(m_iColumnsCount * m_vCellSize.x, 0, 0));                  } }
    public Vector3  PortraitBottomLeftCorner  { get { return FromGridToWorldPosition(new Vector3(0, -(m_iRowsCount * m_vCellSize.y), 0));                  } }
    public Vector3  PortraitBottomRightCorner { get { return FromGridToWorldPosition(new Vector3(m_iColumnsCount * m_vCellSize.x, -(m_iRowsCount * m_vCellSize.y), 0)); } }
    public Vector3  TopLeftCorner     { get { return ((CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT) ? PortraitTopRightCorner    : PortraitTopLeftCorner);    } }
    public Vector3  TopRightCorner    { get { return ((CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT) ? PortraitBottomRightCorner : PortraitTopRightCorner);    } }
    public Vector3  BottomLeftCorner  { get { return ((CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT) ? PortraitTopLeftCorner    : PortraitBottomLeftCorner); } }
    public Vector3  BottomRightCorner { get { return ((CM_Utils.DeviceOrientationType == CM_Utils.DeviceOrientation.ORIENTATION_PORTRAIT) ? PortraitBottomLeftCorner : PortraitBottomRightCorner);  } }
    public Vector3  Center { get { return FromGridToWorldPosition(new Vector3(m_iColumnsCount * m_vCellSize.x * 0.5f, -(m_iRowsCount * m_vCellSize.y) * 0.5f, 0)); } }

    public List<CM_WorldTile.ExportData> CopyWorldTiles
    {
        get {
            List<CM_WorldTile.ExportData> data = new List<CM_WorldTile.ExportData>();

            foreach (CM_WorldTile tile in m_vWorldTiles)
            {
                data.Add(tile.m_exportData);
            }

            return data;
        }
    }


    public override void Awake()
    {
        m_eObjectType = CM_LevelObject.Type.TYPE_WORLD_DESCRIPTOR;

        // Chiama il metodo del genitore.
        base.Awake();

        // Dimensione in unità di gioco dell'intera griglia.
        m_vGridSize = new Vector2(m_iColumnsCount * m_vCellSize.x, m_iRowsCount * m_vCellSize.y);

        // Diagonale dell'intera griglia in unità di gioco.
        m_vGridDiagonal = Mathf.Sqrt(m_vGridSize.x * m_vGridSize.x + m_vGridSize.y * m_vGridSize.y);

        // Registra l'indirizzo di tutte le tile.
        m_vWorldTiles = new List<CM_WorldTile>(CellsCount);

        if(Debug.isDebugBuild)
        {
            if (CellsCount != gameObject.transform.childCount)
            {
                Debug.LogError("CM_WorldDescriptor.Start(): il numero di figli di 'Labyrinth' non coincide con il numero di tile attesi");
            }
        }

        // Macro ciclo per memorizzare le tile in un vettore ordinato.
        int currentCellIndex   = 0;
        bool bVecContains       = true;

        while (currentCellIndex < CellsCount && bVecContains)
        {
            bVecContains = false;

            for (int childIdx = 0; childIdx < gameObject.transform.childCount; childIdx++)
            {
                CM_WorldTile worldTile = gameObject.transform.GetChild(childIdx).GetComponent<CM_WorldTile>();

                Vector3 vWorldTileCell = new Vector3(worldTile.m_vTileCoord.x, worldTile.m_vTileCoord.y, 0);

                if (CellToVectorIndex(vWorldTileCell) == currentCellIndex)
                {
                    // Cella corrente trovata.
                    m_vWorldTiles.Add(worldTile);
                    currentCellIndex++;
                    bVecContains = true;
                    break;
                }
            }
        }

        if (Debug.isDebugBuild)
        {
            if (m_vWorldTiles.Count != CellsCount)
            {
                Debug.LogError("CM_WorldDescriptor.Start(): il numero di tile nel vettore non coincide con il numero di tile atteso");
            }

            for (int i = 0; i < m_vWorldTiles.Count; i++ )
            {
                if (m_vWorldTiles[i] == null)
                {
                    Debug.LogError("CM_WorldDescriptor.Start(): alcuni elementi del vettore di tile sono nulli");
                }
            }
        }

        // Stabilisce il tipo di grid in base alle specifiche sulle colonne.
        if(ColumnsCount == 6)
        {
            m_eType = GridType.TYPE_SMALL;
        }
        else if(ColumnsCount == 8)
        {
            m_eType = GridType.TYPE_MEDIUM;
        }
        else if(ColumnsCount == 10)
        {
            m_eType = GridType.TYPE_BIG;
        }
    }

    // World Descriptor will not be updated, since 
    // it does not need to (there is nothing dynamic in it).
    // Thanks to this, we can disable itself.
    public override void Start()
    {
        base.Start();

        enabled = false;
    }

    public float GetCurrentGridSizeRatio()
    {
        float res = 1;

        switch (m_eType)
        {
            case GridType.TYPE_BIG: res = 1; break;
            case GridType.TYPE_MEDIUM: res = 0.9f; break;
            case GridType.TYPE_SMALL: res = 0.8f; break;
            default: break;
        }

        return res;
    }

    public int CellToVectorIndex(Vector3 vCell)
    {
        int res = -1;

        if (vCell.x >= 0 && vCell.x < m_iColumnsCount && vCell.y >= 0 && vCell.y < m_iRowsCount)
        {
            res = (int)((m_iColumnsCount * vCell.y) + vCell.x);
        }

        return res;
    }

    public Vector3 VectorIndexToCell(int iCellVectorIndex)
    {
        Vector3 res = new Vector3(-1, -1);

        if (iCellVectorIndex >= 0 && iCellVectorIndex < CellsCount)
        {
            res.x = iCellVectorIndex % m_iColumnsCount;
            res.y = iCellVectorIndex / m_iColumnsCount;

            // Le tile nelle colonne sono disposte dall'alto verso il basso, quindi
            // negativizzo il valore y.
            res.y = -res.y;
        }

        return res;
    }

    public bool HasBottomWall(int i_row, int i_col)
    {
        // Fuori dalla griglia si considera presente un muro.
        bool hasWall = true;

        if (i_row >= 0 && i_row < m_iRowsCount - 1 && i_col >= 0 && i_col < m_iColumnsCount)
        {
            CM_WorldTile worldTile = m_vWorldTiles[CellToVectorIndex(new Vector3(i_col, i_row + 1))];
            hasWall = worldTile.HasTopWall;
        }

        return hasWall;
    }

    public bool HasRightWall(int i_row, int i_col)
    {
        // Fuori dalla griglia si considera presente un muro.
        bool hasWall = true;

        if (i_row >= 0 && i_row < m_iRowsCount && i_col >= 0 && i_col < m_iColumnsCount - 1)
        {
            CM_WorldTile worldTile = m_vWorldTiles[CellToVectorIndex(new Vector3(i_col + 1, i_row))];
            hasWall = worldTile.HasLeftWall;
        }

        return hasWall;
    }

    public bool HasTopWall(int i_row, int i_col)
    {
        // Fuori dalla griglia si considera presente un muro.
        bool hasWall = true;

        if (i_row > 0 && i_row < m_iRowsCount && i_col >= 0 && i_col < m_iColumnsCount)
        {
            CM_WorldTile worldTile = m_vWorldTiles[CellToVectorIndex(new Vector3(i_col, i_row))];
            hasWall = worldTile.HasTopWall;
        }

        return hasWall;
    }

    public bool HasLeftWall(int i_row, int i_col)
    {
        // Fuori dalla griglia si considera presente un muro.
        bool hasWall = true;

        if (i_row >= 0 && i_row < m_iRowsCount && i_col > 0 && i_col < m_iColumnsCount)
        {
            CM_WorldTile worldTile = m_vWorldTiles[CellToVectorIndex(new Vector3(i_col, i_row))];
            hasWall = worldTile.HasLeftWall;
        }

        return hasWall;
    }
    
    public bool HasWallOnTheRight(int i_row, int i_col)
    {
        // Controlla il muro a sx della cella in alto a dx.
        // Controlla il muro superiore della cella a dx.
        // Controlla il muro a sx della cella a dx.
        // Controlla il muro inferiore della cella a dx.
        // Controlla il muro a sx della cella in basso a dx.
        return HasLeftWall(i_row - 1, i_col + 1) ||
            HasTopWall(i_row, i_col + 1) ||
            HasLeftWall(i_row, i_col + 1) ||
            HasBottomWall(i_row, i_col + 1) ||
            HasLeftWall(i_row + 1, i_col + 1) ;
    }

    public bool HasWallOnTheLeft(int i_row, int i_col)
    {
        // Controlla il muro a dx della cella in alto a sx.
        // Controlla il muro superiore della cella a sx.
        // Controlla il muro a dx della cella a sx.
        // Controlla il muro inferiore della cella a sx.
        // Controlla il muro a dx della cella in basso a sx.
        return HasRightWall(i_row - 1, i_col - 1) ||
            HasTopWall(i_row, i_col - 1) ||
            HasRightWall(i_row, i_col - 1) ||
            HasBottomWall(i_row, i_col - 1) ||
            HasRightWall(i_row + 1, i_col - 1);
    }

    public Rect GetAvaiableArea(int i_row, int i_col)
    {
        // Inizializza l'area disponibile con tutta la cella (senza muri né bordi).
        Rect availableCellArea = new Rect(0, 0, m_vCellSize.x, m_vCellSize.y);

        if (HasTopWall(i_row, i_col))
        {
            availableCellArea.y = -m_fCellBorder;
            availableCellArea.height -= m_fCellBorder;
        }

        if (HasBottomWall(i_row, i_col))
        {
            availableCellArea.height -= m_fCellBorder;
        }

        if (HasWallOnTheLeft(i_row, i_col))
        {
            availableCellArea.x += m_fCellBorder;
            availableCellArea.width -= m_fCellBorder;
        }

        if (HasWallOnTheRight(i_row, i_col))
        {
            availableCellArea.width -= m_fCellBorder;
        }

        return availableCellArea;
    }

    public Vector3 FromWorldToGridPosition(Vector3 vWorldPos)
    {
        // Posizione nella griglia rispetto al riferimento del mondo.
        return (vWorldPos - GridWorldPosition);
    }

    public Vector3 FromGridToWorldPosition(Vector3 vGridPos)
    {
        // Posizione nel mondo rispetto al riferimento della griglia.
        return GridWorldPosition + vGridPos;
    }

    public Vector3 GetCellGridPosition(Vector3 vCell)
    {
        // Le tile nelle colonne sono disposte dall'alto verso il basso, quindi
        // negativizzo il valore y per calcolare le corrette posizioni nell'array.
        vCell = new Vector3(vCell.x, -vCell.y, vCell.z);

        // Calcolo in unità di gioco.
        return new Vector3(vCell.x * m_vCellSize.x, vCell.y * m_vCellSize.y, 0);
    }

    public Vector3 GetCellWorldPosition(Vector3 vCell)
    {
        // Posizione Angolo superiore-sx nel mondo rispetto al riferimento della scena.
        return FromGridToWorldPosition(GetCellGridPosition(vCell));
    }

public Vector3 GetCellCenterGridPosition(Vector3 vCell)
    {
        // Posizione Angolo superiore-sx rispetto al riferimento della griglia.
        Vector3 vGridCellPos = GetCellGridPosition(vCell);

        // Posizione rispetto all'angolo superiore-sx della cella.
        Vector3 vCenter = new Vector3(m_vCellSize.x * 0.5f, -m_vCellSize.y * 0.5f, vGridCellPos.z);

        return vGridCellPos + vCenter;
    }

    public Vector3 GetCellCenterWorldPosition(Vector3 vCell)
    {
        // Posizione nel mondo rispetto al riferimento della scena.
        return FromGridToWorldPosition(GetCellCenterGridPosition(vCell));
    }

    public Vector3 GetCellCenterWorldPositionFromWorldPosition(Vector3 vWorldPos)
    {
        // Posizione nel mondo rispetto al riferimento della scena.
        return GetCellCenterWorldPosition(GetCellFromWorldPosition(vWorldPos));
    }

    public Vector3 GetCellFromWorldPosition(Vector3 vWorldPos)
    {
        return GetCellFromGridPosition(FromWorldToGridPosition(vWorldPos));
    }

    public Vector3 GetCellFromGridPosition(Vector3 vGridPos)
    {
        return new Vector3(0, 0, 0)
        {
            x = Mathf.FloorToInt(vGridPos.x / m_vCellSize.x),
            y = Mathf.FloorToInt(-vGridPos.y / m_vCellSize.y)
        };
    }

    public bool IsThereAWallBetweenCells(Vector3 vFromCell, Vector3 vToCell)
    {
        bool foundWall = false ;

        Vector3 trajectory = (vToCell - vFromCell).normalized;

        CM_Utils.DirectionLabels direction = CM_Utils.GetDirectionLabelFromVector(trajectory);

        if (direction != CM_Utils.DirectionLabels.DIR_NONE)
        {
            Vector3 cursor = vFromCell;

            do
            {
                if (direction == CM_Utils.DirectionLabels.DIR_SOUTH)
                {
                    foundWall = HasTopWall((int)cursor.y, (int)cursor.x);
                }
                else if (direction == CM_Utils.DirectionLabels.DIR_NORTH)
                {
                    foundWall = HasBottomWall((int)cursor.y, (int)cursor.x);
                }
                else if (direction == CM_Utils.DirectionLabels.DIR_EAST)
                {
                    foundWall = HasRightWall((int)cursor.y, (int)cursor.x);
                }
                else if (direction == CM_Utils.DirectionLabels.DIR_WEST)
                {
                    foundWall = HasLeftWall((int)cursor.y, (int)cursor.x);
                }
                else if (Debug.isDebugBuild)
                {
                    Debug.LogWarning("CM_WorldDescriptor.IsThereAWallBetweenCells: direzione non consentita!");
                }

                cursor += trajectory;

            }   while (cursor != vToCell && !foundWall);
        }

        return foundWall;
    }
}
