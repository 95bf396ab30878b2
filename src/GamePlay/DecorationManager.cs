/*
 * Keeps the decoration page's lifecycle in one place: opening hides the main UI, opens the
 * UIMapDecoration page and turns on map decoration tips, and closing undoes all three. Two flags
 * separate 'page exists' from 'page visible', so Show and Hide can change visibility while the
 * page stays open.
 */
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class DecorationManager : CSingleton<DecorationManager>
    {
		private UI.UIMapDecoration mUIPage;
		private bool mIsDecorationInfoOpen;
		private bool mIsDecorationInfoShow;

		public DecorationManager()
        {
			mIsDecorationInfoOpen = false;
			mIsDecorationInfoShow = false;
		}

		public void OpenDecorationInfo()
        {
			// Repeated calls must not open the page again or hide the main UI a second time.
			if (mIsDecorationInfoOpen)
            {
                return;
            }

			var go = MBSingleton<Main>.GetSingleton();
			go.HideMainUI();
			mIsDecorationInfoOpen = true;
			mIsDecorationInfoShow = true;
			mUIPage = CSingleton<TUIManager>.GetSingleton().OpenUI("UIMapDecoration") as UI.UIMapDecoration;

			CSingleton<MapManager>.GetSingleton().SetDecorationTipsShow(true);
		}

		public void CloseDecorationInfo()
        {
			if (!mIsDecorationInfoOpen)
            {
				return;
            }

			mIsDecorationInfoOpen = false;
			mIsDecorationInfoShow = false;
			mUIPage.Close();
			// Once the reference is cleared, Set, Show and Hide do nothing until the next open.
			mUIPage = null;

			CSingleton<MapManager>.GetSingleton().SetDecorationTipsShow(false);

			var go = MBSingleton<Main>.GetSingleton();
			go.ShowMainUI();
		}

		public void SetDecorationInfo(MapUnit aMapUnit)
        {
			if (mUIPage == null)
            {
				return;
            }

			mUIPage.SetDataAndRefresh(aMapUnit);
		}

		public void ShowDecorationInfo()
        {
			if(mUIPage == null)
            {
				return;
            }

			// Together the two checks make sure TUIManager is only asked when visibility really
			// changes.
			if(mIsDecorationInfoShow)
            {
				return;
            }

			mIsDecorationInfoShow = true;
			CSingleton<TUIManager>.GetSingleton().ShowUI(mUIPage);
		}

		public void HideDecorationInfo()
        {
			if (mUIPage == null)
			{
				return;
			}

			if (!mIsDecorationInfoShow)
			{
				return;
			}

			mIsDecorationInfoShow = false;
			CSingleton<TUIManager>.GetSingleton().HideUI(mUIPage);
		}
	}
}
