/*
 * Treats the bundle's notification dictionary as a set of active notification-icon keys: a key's
 * presence means its icon is shown, and the stored value is always true. Add ignores duplicates
 * and Remove ignores absent keys, so both can be called repeatedly. Changes go straight into the
 * bundle's dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SYSAFEN
{
  public class NotificationIconViewModel
  {
    private Dictionary<string, bool> _notificationDic;

    public NotificationIconViewModel(PlayerBundleV2 bundle)
    {
      _notificationDic = bundle.NotificationGroup.notificationDict;
    }

    public void Add(string key)
    {
      if (_notificationDic.ContainsKey(key))
      {
        return;
      }

      Debug.LogFormat("[NotificationIcon] Add : {0}", key);
      _notificationDic.Add(key, true);
    }

    public void Remove(string key)
    {
      if (_notificationDic.ContainsKey(key))
      {
        Debug.LogFormat("[NotificationIcon] Remove : {0}", key);
        _notificationDic.Remove(key);
      }
    }

    public void Removes(string[] keys)
    {
      foreach (var key in keys)
      {
        Remove(key);
      }
    }

    public bool ContainsKey(string key)
    {
      return _notificationDic.ContainsKey(key);
    }

    public bool ContainsKeysOr(string[] keys)
    {
      // True if at least one key is present; an empty array gives false.
      return keys.Any(x => _notificationDic.ContainsKey(x));
    }

    public bool ContainsKeysAnd(string[] keys)
    {
      // True only if every key is present; an empty array gives true.
      return keys.All(x => _notificationDic.ContainsKey(x));
    }
  }
}
