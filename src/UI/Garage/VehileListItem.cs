/*
 * One garage list entry: its vehicle id gives the static record, and IsActive works out ownership
 * on every read by scanning the client's items for a matching vehicle_id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Garage
{    
	public class VehileListItem: MonoBehaviour
	{       
		public Int32 m_iDbVhicleId;

        public bool IsActive
        {
            get
            {
                foreach (var item in Reseption.RcClient.Instance.Rc.Items)
                {
                    if (item.vehicle_id.Value == m_iDbVhicleId)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public StaticData.vehicle Record
        {
            get
            {
                return StaticDb.Instance.vehicle[m_iDbVhicleId];
            }
        }
        
	}
}
