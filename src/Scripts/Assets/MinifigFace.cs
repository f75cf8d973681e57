/*
 * Selects a minifig face expression by shifting the head mesh's UVs across a texture atlas divided
 * into an 8 by 8 grid of cells. A static table gives each expression a (column, row) cell. Start
 * saves the mesh's original UVs as a template and then applies the cell of the expression set in
 * the inspector. Every later shift is computed from that saved template, so offsets never pile up.
 * SetUV depends on Start having filled m_filter and m_template first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinifigFace : MonoBehaviour
{
    public MinifigFacialExpression expression;

    private MeshFilter m_filter;
    private Mesh m_mesh;
    /// <summary>
    /// Unshifted UVs captured in Start. Each SetUV call adds its offset to these, not to the mesh's
    /// current UVs, so switching expressions repeatedly does not drift.
    /// </summary>
    private Vector2[] m_template;
    // 2^3 = 8x8
    private Vector2 m_ratio = new Vector2 (0.125f, -0.125f);  
    /// <summary>
    /// Maps each expression to a cell position in whole cells: x is the column, y is the row.
    /// Dictionary.Add throws on a repeated key, so listing an expression twice would make static
    /// initialization of the class fail.
    /// </summary>
    private static Dictionary<MinifigFacialExpression, Vector2> s_map;

    /// <summary>
    /// Runs once per application domain, before the first use of the type, so every instance shares
    /// one table.
    /// </summary>
    static MinifigFace ()
    {
        s_map = new Dictionary<MinifigFacialExpression, Vector2> ();
        s_map.Add (MinifigFacialExpression.FireFighterChief_Happy, new Vector2 (0f, 0f));
        s_map.Add (MinifigFacialExpression.FireFighterChief_Neutral, new Vector2 (1f, 0f));
        s_map.Add (MinifigFacialExpression.FireFighterChief_Blink, new Vector2 (2f, 0f));
        s_map.Add (MinifigFacialExpression.CoastGuardCapt_Neutral, new Vector2 (3f, 0f));
        s_map.Add (MinifigFacialExpression.CoastGuardCapt_Suprised, new Vector2 (4f, 0f));
        s_map.Add (MinifigFacialExpression.CoastGuardCapt_Blink, new Vector2 (5f, 0f));

        s_map.Add (MinifigFacialExpression.CoastGuardGreenBoatDriver_Neutral, new Vector2 (0f, 1f));
        s_map.Add (MinifigFacialExpression.CoastGuardGreenBoatDriver_Panic, new Vector2 (1f, 1f));
        s_map.Add (MinifigFacialExpression.CoastGuardGreenBoatDriver_Blink, new Vector2 (2f, 1f));
        s_map.Add (MinifigFacialExpression.TruckDriver_Neutral, new Vector2 (3f, 1f));
        s_map.Add (MinifigFacialExpression.TruckDriver_Panic, new Vector2 (4f, 1f));
        s_map.Add (MinifigFacialExpression.TruckDriver_Blink, new Vector2 (5f, 1f));

        s_map.Add (MinifigFacialExpression.Pilot_Happy, new Vector2 (0f, 2f));
        s_map.Add (MinifigFacialExpression.Pilot_Suprised, new Vector2 (1f, 2f));
        s_map.Add (MinifigFacialExpression.Pilot_Panic, new Vector2 (2f, 2f));
        s_map.Add (MinifigFacialExpression.Pilot_Relived, new Vector2 (3f, 2f));
        s_map.Add (MinifigFacialExpression.Pilot_Blink, new Vector2 (4f, 2f));
        s_map.Add (MinifigFacialExpression.Pilot_Smile, new Vector2 (5f, 2f));

        s_map.Add (MinifigFacialExpression.FlightOperator_Neutral, new Vector2 (0f, 3f));
        s_map.Add (MinifigFacialExpression.FlightOperator_Suprised, new Vector2 (1f, 3f));
        s_map.Add (MinifigFacialExpression.FlightOperator_Panic, new Vector2 (2f, 3f));
        s_map.Add (MinifigFacialExpression.FlightOperator_Frustrated, new Vector2 (3f, 3f));
        s_map.Add (MinifigFacialExpression.FlightOperator_Blink, new Vector2 (4f, 3f));

        s_map.Add (MinifigFacialExpression.RobberScar_Smile, new Vector2 (0f, 4f));
        s_map.Add (MinifigFacialExpression.RobberScar_Suprised, new Vector2 (1f, 4f));
        s_map.Add (MinifigFacialExpression.RobberScar_Blink, new Vector2 (2f, 4f));
        s_map.Add (MinifigFacialExpression.ForkliftDriver_Neutral, new Vector2 (3f, 4f));
        s_map.Add (MinifigFacialExpression.ForkliftDriver_Incredulous, new Vector2 (4f, 4f));
        s_map.Add (MinifigFacialExpression.ForkliftDriver_Happy, new Vector2 (5f, 4f));
        s_map.Add (MinifigFacialExpression.ForkliftDriver_Blink, new Vector2 (6f, 4f));

        s_map.Add (MinifigFacialExpression.RobberMask_Smile, new Vector2 (0f, 5f));
        s_map.Add (MinifigFacialExpression.RobberMask_Discouraged, new Vector2 (1f, 5f));
        s_map.Add (MinifigFacialExpression.RobberMask_Suprised, new Vector2 (2f, 5f));
        s_map.Add (MinifigFacialExpression.RobberMask_Mad, new Vector2 (3f, 5f));
        s_map.Add (MinifigFacialExpression.RobberMask_Scared, new Vector2 (4f, 5f));
        s_map.Add (MinifigFacialExpression.RobberMask_Dizzy, new Vector2 (5f, 5f));
        s_map.Add (MinifigFacialExpression.RobberMask_Blink, new Vector2 (6f, 5f));

        s_map.Add (MinifigFacialExpression.TowTruckDriver_Smile, new Vector2 (0f, 6f));
        s_map.Add (MinifigFacialExpression.TowTruckDriver_Wondering, new Vector2 (1f, 6f));
        s_map.Add (MinifigFacialExpression.TowTruckDriver_Suprised, new Vector2 (2f, 6f));
        s_map.Add (MinifigFacialExpression.TowTruckDriver_Panic, new Vector2 (3f, 6f));
        s_map.Add (MinifigFacialExpression.TowTruckDriver_Blink, new Vector2 (4f, 6f));
        s_map.Add (MinifigFacialExpression.JetSkiEnthusiast_Neutral, new Vector2 (5f, 6f));
        s_map.Add (MinifigFacialExpression.JetSkiEnthusiast_Panic, new Vector2 (6f, 6f));

        s_map.Add (MinifigFacialExpression.RaceCarDriver_Neutral, new Vector2 (0f, 7f));
        s_map.Add (MinifigFacialExpression.RaceCarDriver_Smile, new Vector2 (1f, 7f));
        s_map.Add (MinifigFacialExpression.RaceCarDriver_Blink, new Vector2 (2f, 7f));
        s_map.Add (MinifigFacialExpression.AirportWorker_Happy, new Vector2 (3f, 7f));
        s_map.Add (MinifigFacialExpression.AirportWorker_Neutral, new Vector2 (4f, 7f));
        s_map.Add (MinifigFacialExpression.AirportWorker_Blink, new Vector2 (5f, 7f));

        // These entries use columns 6 and 7 in rows 0 to 2, the cells that the shorter rows above
        // leave free.
        s_map.Add (MinifigFacialExpression.ArcticScientist_Happy, new Vector2 (7f, 1f));
        s_map.Add (MinifigFacialExpression.ArcticScientist_Neutral, new Vector2 (7f, 0f));
        s_map.Add (MinifigFacialExpression.ArcticGreenGlasses_Happy, new Vector2 (6f, 2f));
        s_map.Add (MinifigFacialExpression.ArcticGreenGlasses_Neutral, new Vector2 (6f, 1f));
        s_map.Add (MinifigFacialExpression.ArcticGreenGlasses_Panic, new Vector2 (6f, 0f));
    }

    void Start ()
    {
        // There is no null check, so the GameObject must carry a MeshFilter.
        m_filter = gameObject.GetComponent<MeshFilter> ();
        // Reading MeshFilter.mesh gives this object its own mesh instance. UV changes therefore
        // affect only this face, not other objects sharing the asset. MarkDynamic signals that the
        // mesh data will be rewritten often.
        m_filter.mesh.MarkDynamic ();
        m_template = m_filter.mesh.uv;
        SetExpression (expression);
    }

    private void SetExpression (MinifigFacialExpression expression)
    {
        this.expression = expression;
        // The indexer throws KeyNotFoundException for an expression that has no entry in s_map.
        SetUV (s_map [expression]);
    }

    private void SetUV (float u, float v)
    {
        SetUV (new Vector2 (u,v));
    }

    private void SetUV (Vector2 offset)
    {
        // A new array is built and then assigned as a whole, because changing elements of an array
        // read from mesh.uv would not update the mesh.
        Vector2[] uv = new Vector2[m_template.Length];
        for (int i = 0; i < m_template.Length; i++) {
            // Vector2.Scale multiplies component-wise. Offset (4, 5) gives (0.5, -0.625), which is
            // added to every template UV.
            uv [i] = m_template [i] + Vector2.Scale (offset, m_ratio);
        }
        m_filter.mesh.uv = uv;
    }
}
