/*
 * Runs a garage screen where the player scrolls a horizontal list of vehicles, compares the
 * centred one with the currently chosen vehicle, and either selects or buys it. Update turns the
 * scroll position into the centred item and, when that item changes, refreshes the preview, the
 * comparison panel and the buttons. When the pointer is released, Update eases the list back onto
 * the centred item. Start sets m_currentSelected to the item of the client's stored vehicle, and
 * the button handlers and Update all rely on it. A purchase checks funds locally, then sends a
 * request whose reply either re-enables buying or selects the vehicle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Reseption;


namespace UI.Garage
{
	public class GarageView: MonoBehaviour
	{           
		public SelectCharacterScreen m_root;
		public Transform m_tankViewPivot;
		public ScrollRect m_vehicleList;
		/// <summary>
		/// Items are indexed by the computed scroll index, while snapping uses each item's sibling
		/// index, so the code treats both orders as the same.
		/// </summary>
		public VehileListItem[] m_arList;
        public RectTransform m_content;
		public Transform m_selectButton;
		public Transform m_buyButton;
        public Text m_buyPrice;
		public Transform m_buyPriceSoftIcon;
		public Transform m_buyPriceHardIcon;
		public Transform m_buyMoneyDlgPref;
        public TankRoleParamsView m_tankRoleParams;		

        VehileListItem m_currentSelected;

        public void OnPressSelectCurrVehicle()
        {
            if( m_currentSelected.IsActive )
            {                    
                m_root.SelectedVehicle = m_currentSelected.m_iDbVhicleId;
                // root.SelectedVehicle was just set to this item's id, so both sides of the
                // comparison show the same record.
                m_tankRoleParams.CurrVehicle = StaticDb.Instance.vehicle[m_root.SelectedVehicle];
                m_tankRoleParams.DiffVehicle = StaticDb.Instance.vehicle[m_currentSelected.m_iDbVhicleId];
                m_tankRoleParams.UpdateView();
            }		
        }

        public void OnPressBuyVehicle()
        {            
            TryBuySelected();
        }

        public void TryBuySelected()
        {
            // The item is kept in a local so the reply handler acts on the vehicle being bought
            // even if the list has scrolled elsewhere meanwhile.
            var sel = m_currentSelected;
            
            // The currency is chosen by is_hard_price: 0 is checked against Golds and 1 against
            // Money. Either shortfall opens the funds dialog under the root screen and sends no
            // request.
            if( sel.Record.is_hard_price.Value== 0 &&  sel.Record.price.Value > RcClient.Instance.Rc.Golds)
            {
                Transform pref = (Transform)Instantiate(m_buyMoneyDlgPref);
                pref.SetParent(m_root.transform, false);
                return;
            }

            if (sel.Record.is_hard_price.Value == 1 && sel.Record.price.Value > RcClient.Instance.Rc.Money)
            {
                Transform pref = (Transform)Instantiate(m_buyMoneyDlgPref);
                pref.SetParent(m_root.transform, false);
                return;            
            }

            // The button stays hidden while the request is pending, so it cannot be sent twice.
            m_buyButton.gameObject.SetActive(false);
            RcClient.Instance.Rc.TryBuyVehicle(
                sel.Record.id.Value, string.Empty, string.Empty, string.Empty, (h, r) =>
                {        
                    var op = h as MMO.Client.Unity.Operations.TryBuyVehicle.Handler;           
                    if (op.Response.m_bSuccess)
                    {
                        GoogleAnalytics.Client.SendEventHit("BuyTank", StaticDb.Instance.vehicle[sel.Record.id.Value].name.Value, String.Empty, -1);
                    }
                    else if (m_currentSelected == sel)
                    {
                        // A refused purchase can be tried again.
                        m_buyButton.gameObject.SetActive(true);
                    }
                    // Selects whichever item is centred when the reply arrives, and only if the
                    // player now owns it.
                    OnPressSelectCurrVehicle();
                });
        }

        void Start()
        {
            // удостоверимся, что используемый танк - это выбранный в настоящий момент танк			
            foreach (var i in m_arList)
            {
                if (RcClient.Instance.Rc.SelectedVechicleId == i.m_iDbVhicleId)
                {
                    m_currentSelected = i;
                    break;
                }
            }

            m_tankRoleParams.DiffVehicle = StaticDb.Instance.vehicle[m_root.SelectedVehicle];
            m_tankRoleParams.CurrVehicle = StaticDb.Instance.vehicle[m_currentSelected.m_iDbVhicleId];
            m_tankRoleParams.UpdateView();

            // Scrolls so the item sits at its share of the list: sibling index 2 among 5 children
            // gives 2/4 = 0.5.
            m_vehicleList.horizontalNormalizedPosition = (float)m_currentSelected.transform.GetSiblingIndex() / (float)(m_content.childCount - 1);            
        }

        public void OnClickVehicleList(int id)
        {
            // Sets only the position; Update then derives the new centred item from it. Index 3 of
            // 5 children gives 0.75.
            m_vehicleList.horizontalNormalizedPosition = (float)id / (float)(m_content.childCount - 1);
        }

        void Update()
        {
            // Rounds to the nearest item: with 5 children, 0.6 gives 0.6*4+0.5 = 2.9, truncated to
            // item 2.
            var select_id = (int)(m_vehicleList.horizontalNormalizedPosition * (m_content.childCount - 1) + 0.5f);
            // не знаю почему, но иногда позиция бывает 1.0
            if (select_id >= m_arList.Length)
            {
                // A position that maps past the end, such as 1.2 with 5 children (5.3, index 5),
                // lands on the last item.
                select_id = m_arList.Length - 1;
            }

            // Если выделенные поменялись, то обновиим активный танк
            if (m_currentSelected != m_arList[select_id])
            {
                m_currentSelected = m_arList[select_id];
                m_root.ChangePreviewTank(m_currentSelected.m_iDbVhicleId);
                
                /// обновляем текущий выделенный
                m_tankRoleParams.DiffVehicle = StaticDb.Instance.vehicle[m_root.SelectedVehicle];
                m_tankRoleParams.CurrVehicle = StaticDb.Instance.vehicle[m_currentSelected.m_iDbVhicleId];
                m_tankRoleParams.UpdateView();   

                // An owned vehicle offers Select. Any other shows Buy, with the price from static
                // data and the hard or soft icon as is_hard_price is 1 or 0.
                if (m_currentSelected.IsActive)
                {
                    m_selectButton.gameObject.SetActive(true);
                    m_buyButton.gameObject.SetActive(false);
                }
                else
                {
                    m_selectButton.gameObject.SetActive(false);
                    m_buyButton.gameObject.SetActive(true);
                    m_buyPrice.text = StaticDb.Instance.vehicle[m_currentSelected.m_iDbVhicleId].price.Value.ToString();
                    int isHard = StaticDb.Instance.vehicle[m_currentSelected.m_iDbVhicleId].is_hard_price.Value;
                    m_buyPriceHardIcon.gameObject.SetActive(isHard == 1);
                    m_buyPriceSoftIcon.gameObject.SetActive(isHard == 0);
                }
            }

            // Hides both buttons each frame for the already chosen vehicle, overriding the choice
            // made above.
            if (m_root.SelectedVehicle == m_currentSelected.m_iDbVhicleId)
            {
                m_buyButton.gameObject.SetActive(false);
                m_selectButton.gameObject.SetActive(false);
            }

            if (!Input.GetMouseButton(0))
            {
                // Each frame without the left button held covers 10% of the remaining distance;
                // from 0.4 towards 0.5 that gives 0.41, so the list settles on the centred item.
                m_vehicleList.horizontalNormalizedPosition = Mathf.Lerp(m_vehicleList.horizontalNormalizedPosition,
                        (float)m_currentSelected.transform.GetSiblingIndex() / (float)(m_content.childCount - 1), 0.1f);                
            }            
        }
    }
}
