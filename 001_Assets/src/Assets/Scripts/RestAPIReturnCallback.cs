/*
 * Callback type that receives a RestAPI answer as one Hashtable.
 */
using System.Collections;

public delegate void RestAPIReturnCallback(Hashtable returnData);
