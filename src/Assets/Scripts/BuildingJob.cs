/*
 * Names its child ItemLots "L1", "L2" and so on, in GetComponentsInChildren order, and dispatches
 * its job for a lot through JobDispatcher. When destroyed, it removes that lot from the
 * dispatcher.
 */
using UnityEngine;

public class BuildingJob : MonoBehaviour 
{
    public JobType job;

    private BuildingLot m_lot;
    
    void Awake()
    {
        ItemLot[] items = gameObject.GetComponentsInChildren<ItemLot>();
        for(int i = 0; i < items.Length; ++i)
        {
            items[i].id = "L" + (i + 1);
        }
    }
    
    public void DispatchJob(BuildingLot lot)
    {
        // Skips the dispatch when job is the enum's default value or lot is null. m_lot is stored
        // only after a successful dispatch, so OnDestroy removes only lots that were actually
        // dispatched.
        if (default(JobType) != job && null != lot)
        {
            if (!JobDispatcher.GlobalDispatch(job, lot))
            {
                Debug.LogWarning("Failed to dispatch job '" + job.ToString() + "'");
            }
            else
            {
                m_lot = lot;
            }
        }
    }

    void OnDestroy()
    {
        if (m_lot != null)
        {
            JobDispatcher.GlobalRemove(m_lot);
        }
    }
}
