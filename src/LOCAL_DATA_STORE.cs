/*
 * Holds string keys for local data entries. LAST_USER_NAME has the same text as
 * Storage.LAST_USER_KEY, so both name one entry.
 */
using UnityEngine;

public static class LOCAL_DATA_STORE
{
	public const string INSTALL_TIME                   = "InstallTime";
	public const string LAST_USER_NAME                 = "LastUserName";
	public const string LAST_USER_UUID                 = "LastUserUUID";
	
	public const string USER_PURCHASE_RECEIPT          = "UserPurchaseReceipt";
	public const string IMPORTANT_USER_MESSAGE         = "ImportantUserMessage";
}
