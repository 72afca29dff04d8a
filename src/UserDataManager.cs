using UnityEngine;

/// <summary>
/// manager to get and set user preferences such as sound, display etc.
/// </summary>
public class UserDataManager : MonoBehaviour
{

}
