/*
 * Reports whether Unity sees any internet route: true for carrier data or local network
 * reachability, and false when it is unreachable or has any other value.
 */
using UnityEngine;

public class NetworkTools
{
    public static bool CheckNetworkAvailable()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return true;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        return false;
    }

}
