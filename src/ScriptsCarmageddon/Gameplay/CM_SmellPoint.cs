/*
 * Models one node of a doubly linked chain of smell points, each with a position, state, smell
 * grade, confirmed flag, permanent flag and an optional adjusted position. Setting Point pins its
 * z to a fixed value and discards any adjustment. SaveBackupData snapshots position, links, grade
 * and confirmed flag into a private struct, RestoreBackupData writes them back, and
 * CleanBackupData resets the snapshot to defaults. State and permanence are never part of the
 * snapshot.
 */
using UnityEngine;

public class CM_SmellPoint
{
    /// <summary>
    /// Snapshot taken by SaveBackupData. The links are stored as references, so restoring relinks
    /// the point to the same neighbour objects.
    /// </summary>
    private struct SaveData
    {
        public SaveData(Vector3 v3OriginalPoint, bool bSavedForRestore, CM_SmellPoint spNext, CM_SmellPoint spPrev, float fSmellGrade, bool bIsConfirmed)
        {
            m_v3OriginalPoint = v3OriginalPoint;
            m_bSavedForRestore = bSavedForRestore;
            m_spNext = spNext;
            m_spPrev = spPrev;
            m_fSmellGrade = fSmellGrade;
            m_bIsConfirmed = bIsConfirmed;
        }

        public Vector3 m_v3OriginalPoint;
        public bool m_bSavedForRestore;
        public CM_SmellPoint m_spNext;
        public CM_SmellPoint m_spPrev;
        public float m_fSmellGrade;
        public bool m_bIsConfirmed;
    }

    public enum States
    {
        STATE_REACHABLE = 0,
        STATE_NOT_REACHABLE,
        STATE_DELETABLE,
        STATE_INREPOSITORY
    }


    public static readonly float SmellGradeNothing = 0f;
    public static readonly float SmellGradeNormal = 1f;
    public static readonly float SmellGradeHigh = 2f;


    /// <summary>
    /// The snapshot is cleared at construction, so SavedForRestore is false and OriginalSmellGrade
    /// reads SmellGradeNormal until SaveBackupData is called.
    /// </summary>
    public CM_SmellPoint(Vector3 vPosition, States eInitState, string strName, CM_SmellPoint rPrevSmellPoint, CM_SmellPoint rNextSmellPoint, float fGrade)
    {
        m_strName = strName;
        Point = vPosition;
        CurrentState = eInitState;

        m_rPrevSmellPoint = rPrevSmellPoint;
        m_rNextSmellPoint = rNextSmellPoint;

        m_vAdjustedPoint = m_vPoint;

        m_fSmellGrade = fGrade;
        CleanBackupData();
    }

    public bool IsConfirmed
    {
        set { m_bConfirmed = value; }
        get { return m_bConfirmed; }
    }

    public States CurrentState
    {
        set { m_eCurrentState = value; }
        get { return m_eCurrentState; }
    }

    public Vector3 Point
    {
        set
        {
            m_vPoint = value;

            m_vPoint.z = CM_Utils.m_fSmellPointZPos;
            m_vAdjustedPoint = m_vPoint;
        }
        get { return m_vPoint; }
    }

    /// <summary>
    /// Any assignment to Point resets the adjusted point, which makes this false again.
    /// </summary>
    public bool IsAdjusted
    {
        get { return m_vPoint != m_vAdjustedPoint; }
    }

    public bool IsPermanent
    {
        set { m_bIsPermanentPoint = value; }
        get { return m_bIsPermanentPoint; }
    }

    /// <summary>
    /// Unlike Point, this setter does not force z, so an adjusted value that differs only in z
    /// still counts as adjusted.
    /// </summary>
    public Vector3 AdjustedPoint
    {
        set { m_vAdjustedPoint = value; }
        get { return (!IsAdjusted) ? m_vPoint : m_vAdjustedPoint; }
    }

    public bool SavedForRestore
    {
        get { return m_savedData.m_bSavedForRestore; }
    }

    public string Id
    {
        get { return m_strName; }
    }

    public CM_SmellPoint Next
    {
        set { m_rNextSmellPoint = value; }
        get { return m_rNextSmellPoint; }
    }

    public CM_SmellPoint Prev
    {
        set { m_rPrevSmellPoint = value; }
        get { return m_rPrevSmellPoint; }
    }

    public float SmellGrade
    {
        set { m_fSmellGrade = value; }
        get { return m_fSmellGrade; }
    }

    public float OriginalSmellGrade
    {
        get { return m_savedData.m_fSmellGrade; }
    }


    public void SaveBackupData()
    {
        m_savedData.m_bSavedForRestore = true;
        m_savedData.m_v3OriginalPoint = Point;
        m_savedData.m_spNext = Next;
        m_savedData.m_spPrev = Prev;
        m_savedData.m_fSmellGrade = m_fSmellGrade;
        m_savedData.m_bIsConfirmed = m_bConfirmed;
    }


    /// <summary>
    /// Restores through the Point setter, so the position gets the fixed z and any adjustment is
    /// dropped. SavedForRestore is not checked first: after CleanBackupData, this moves the point
    /// to the origin with z pinned, unlinks it, and sets the grade to SmellGradeNormal and
    /// confirmed to true. SavedForRestore reads true afterwards.
    /// </summary>
    public void RestoreBackupData()
    {
        m_savedData.m_bSavedForRestore = true;
        Point = m_savedData.m_v3OriginalPoint;
        Next = m_savedData.m_spNext;
        Prev = m_savedData.m_spPrev;
        m_fSmellGrade = m_savedData.m_fSmellGrade;
        m_bConfirmed = m_savedData.m_bIsConfirmed;
    }


    public void CleanBackupData()
    {
        m_savedData.m_bSavedForRestore = false;
        m_savedData.m_v3OriginalPoint = Vector3.zero;
        m_savedData.m_spNext = null;
        m_savedData.m_spPrev = null;
        m_savedData.m_fSmellGrade = SmellGradeNormal;
        m_savedData.m_bIsConfirmed = true;
    }
    /// <summary>
    /// Points start out confirmed.
    /// </summary>
    bool m_bConfirmed = true;

    private States m_eCurrentState;
    private SaveData m_savedData;

    private bool m_bIsPermanentPoint;

    private Vector3 m_vPoint;
    private Vector3 m_vAdjustedPoint;

    private string m_strName;

    private CM_SmellPoint m_rNextSmellPoint;
    private CM_SmellPoint m_rPrevSmellPoint;

    private float m_fSmellGrade;
}
