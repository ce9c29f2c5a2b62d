/*
 * Declares a Unity component class that has no fields, methods or behaviour.
 */
using UnityEngine;

public class IOSStoreKitEventListener : MonoBehaviour
{
}
