/*
 * Lists the player's employees as cards, filtered by a profession tab. The tab element stores the
 * chosen major (1 to 4) and reports it through a callback. The page then destroys all cards and
 * clones new ones from a hidden template, keeping only employees whose table entry has that Major.
 * Each card shows a name, a head image and three trait labels, and opens the employee detail when
 * clicked.
 */
using TFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GamePlay.UI
{
    public class UIEmployeeInfoItem : TUIBaseElement
    {
        [UIItemRefFlag("ImgHead")]
        private Image mImgHead;
        [UIItemRefFlag("TextLevel")]
        private TextMeshProUGUI mTextLevel;
        [UIItemRefFlag("TextName")]
        private TextMeshProUGUI mTextName;
        [UIItemRefFlag("NodeLabel1")]
        private GameObject mNodeLabel1;
        [UIItemRefFlag("NodeLabel2")]
        private GameObject mNodeLabel2;
        [UIItemRefFlag("NodeLabel3")]
        private GameObject mNodeLabel3;
        /// <summary>
        /// Taken from the card's own root and may be null, hence the null-conditional calls.
        /// </summary>
        private Button mBtnItem;
        private Employee mEmployee;
        protected override void OnInitialize()
        {
            mBtnItem = GetComponent<Button>();
            mBtnItem?.onClick.AddListener( OnBtnItem );
        }
        public void DisPose()
        {
            mBtnItem?.onClick.RemoveAllListeners();
        }
        public void SetData( Employee aEmployee )
        {
            mEmployee = aEmployee;
            Refresh();
        }
        private void Refresh()
        {
            // Without data, the card keeps whatever the template showed.
            if( mEmployee == null )
                return;
            mTextName.text = mEmployee.RofCfg.Name;
            mImgHead.sprite = CSingleton<EmployeeManager>.GetSingleton().GetCharacterHead( mEmployee.TableID );
            // Each label node is shown when the config's Trait list contains its ID; a null list
            // hides all three labels.
            mNodeLabel1.SetActive( ContainTraitLabel( 2001, mEmployee.RofCfg.Trait ) );
            mNodeLabel2.SetActive( ContainTraitLabel( 2002, mEmployee.RofCfg.Trait ) );
            mNodeLabel3.SetActive( ContainTraitLabel( 2003, mEmployee.RofCfg.Trait ) );
        }
        private void OnBtnItem()
        {
            CSingleton<EmployeeManager>.GetSingleton().ShowEmployeeDetail( mEmployee );
        }
        private bool ContainTraitLabel( int aValue, List<int> aListTrait )
        {
            // Linear search; a null list counts as not containing the value.
            if( aListTrait == null )
                return false;
            for( int i = 0; i < aListTrait.Count; i++ )
            {
                if( aListTrait[i] == aValue )
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class UIEmployeeMajorTab : TUIBaseElement
    {
        [UIItemRefFlag( "BtnPawn" )]
        private Button mBtnPawn;
        [UIItemRefFlag( "BtnSale" )]
        private Button mBtnSale;
        [UIItemRefFlag( "BtnMaintain" )]
        private Button mBtnMaintain;
        [UIItemRefFlag( "BtnLogistics" )]
        private Button mBtnLogistics;

        /// <summary>
        /// Selected tab: 1 Pawn, 2 Sale, 3 Maintain, 4 Logistics, matching the Major values the
        /// page filters on.
        /// </summary>
        private int mCurMajor;
        private System.Action<int> mSelectCallback;
        protected override void OnInitialize()
        {
            // Starts on tab 1 to match the page's initial mCurMajor; the callback is not fired
            // here.
            mCurMajor = 1;
            RefreshButton();
            mBtnPawn.onClick.AddListener( OnBtnPawn );
            mBtnSale.onClick.AddListener( OnBtnSale );
            mBtnMaintain.onClick.AddListener( OnBtnMaintain );
            mBtnLogistics.onClick.AddListener( OnBtnLogistics );
        }
        public void Dispose()
        {
            mSelectCallback = null;
            mBtnPawn.onClick.RemoveAllListeners();
            mBtnSale.onClick.RemoveAllListeners();
            mBtnMaintain.onClick.RemoveAllListeners();
            mBtnLogistics.onClick.RemoveAllListeners();
        }
        public void SetMajorSelectCallback( System.Action<int> aCallback )
        {
            mSelectCallback = aCallback;
        }
        private void RefreshButton()
        {
            // The selected tab is disabled so it cannot be clicked again; with mCurMajor at 3,
            // only the Maintain button is non-interactable.
            mBtnPawn.interactable = mCurMajor != 1;
            mBtnSale.interactable = mCurMajor != 2;
            mBtnMaintain.interactable = mCurMajor != 3;
            mBtnLogistics.interactable = mCurMajor != 4;
        }
        private void OnBtnPawn()
        {
            mCurMajor = 1;
            RefreshButton();
            // Null-conditional, since clicks that come before SetMajorSelectCallback or after
            // Dispose have no receiver.
            mSelectCallback?.Invoke( 1 );
        }
        private void OnBtnSale()
        {
            mCurMajor = 2;
            RefreshButton();
            mSelectCallback?.Invoke( 2 );
        }
        private void OnBtnMaintain()
        {
            mCurMajor = 3;
            RefreshButton();
            mSelectCallback?.Invoke( 3 );
        }
        private void OnBtnLogistics()
        {
            mCurMajor = 4;
            RefreshButton();
            mSelectCallback?.Invoke( 4 );
        }
    }

    public class UIEmployeeInfo : TUIBasePage
    {
        [UIItemRefFlag("NodeEmployeeItemTemp")]
        private GameObject mInfoItemTemp;
        [UIItemRefFlag( "SVInfo" )]
        private GameObject mNodeSVInfo;
        /// <summary>
        /// Expected to be the content transform: the first child of the scroll view's first child.
        /// </summary>
        private Transform mSVInfoContent;
        [UIItemRefFlag("NodeTabMajor")]
        private UIEmployeeMajorTab mMajotTab;

        private int mCurMajor;
        private List<UIEmployeeInfoItem> mListInfoItem;
        protected override void OnInitialize( params object[] aParams )
        {
            mListInfoItem = new List<UIEmployeeInfoItem>();
            // The template is only used as the source for card clones and stays hidden.
            mInfoItemTemp.gameObject.SetActive( false );
            mSVInfoContent = mNodeSVInfo.transform.GetChild( 0 ).GetChild( 0 );
            mCurMajor = 1;
            // mCurMajor and the tab both start at 1, so the first list matches the selected tab
            // without a callback.
            mMajotTab.SetMajorSelectCallback( OnMajorChange );
            RefreshInfoList();
        }
        public override void OnClear()
        {
            // DisPose drops each card's click listener before its object is destroyed.
            foreach( var item in mListInfoItem )
            {
                item.DisPose();
                GameObject.Destroy( item.gameObject );
            }
            mListInfoItem.Clear();
        }
        private void RefreshInfoList()
        {
            foreach (var item in mListInfoItem)
            {
                item.DisPose();
                GameObject.Destroy(item.gameObject);
            }
            mListInfoItem.Clear();
            List<Employee> tmpList = CSingleton<Player>.GetSingleton().GetAllEmployees();
            for( int i = 0; i < tmpList.Count; i++ )
            {
                // Employees without a table entry are skipped, as are those whose Major differs
                // from the selected tab.
                var rofData = RofManager.GetSingleton().EmployeeTable.GetDataByID( tmpList[i].TableID );
                if( rofData == null )
                    continue;
                if (rofData.Major != mCurMajor)
                {
                    continue;
                }
                // Passing false keeps the template's local layout values under the content
                // transform.
                var go = GameObject.Instantiate( mInfoItemTemp, mSVInfoContent, false );
                go.SetActive( true );
                UIEmployeeInfoItem item = go.GetComponent<UIEmployeeInfoItem>();
                item.AwakeElement();
                item.SetData( tmpList[i] );
                mListInfoItem.Add( item );
            }
        }
        private void OnMajorChange( int aProfession )
        {
            // Rebuilds every card for the new profession; no card is reused.
            mCurMajor = aProfession;
            RefreshInfoList();
        }
    }
}
