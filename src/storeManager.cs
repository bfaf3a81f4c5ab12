/*
 * Wraps a native iOS function linked into the player, calling it only on iPhone so other platforms
 * do nothing.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class storeManager {

		[DllImport ("__Internal")]
		private static extern void _showStoreWithProduct(string productIdentifier);

		public static void showStoreWithProduct(string productIdentifier) {
			if( Application.platform == RuntimePlatform.IPhonePlayer )
				_showStoreWithProduct( productIdentifier );
		}
}
