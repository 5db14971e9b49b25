/*
 * Serves the last play date as it stood at launch for the whole session. The lazily created
 * singleton reads MyPlayerPrefs once into a Keeper that cannot change, so SetDateForNextSession
 * alters what the next session sees but not what GetDateCurrentSession returns now.
 */
using UnityEngine;
using System;

public class LastUserPlayingDateKeeper : MonoBehaviour {
  private static LastUserPlayingDateKeeper instance;
  private Keeper<DateTime> keeper;

  public static LastUserPlayingDateKeeper Instance {
    get {
      if (instance == null) {
        instance = new GameObject("LastUserPlayingDateKeeper").AddComponent<LastUserPlayingDateKeeper>();
      }

      return instance;
    }
  }
  public DateTime GetDateCurrentSession() {      
    if (keeper == null) {
      keeper = new Keeper<DateTime>(MyPlayerPrefs.GetLastUserPlayingDate());
    }       

    return keeper.GetValue();
  }

  public void SetDateForNextSession(DateTime date) { 
    MyPlayerPrefs.SetLastUserPlayingDate(date);
  }

}

public class Keeper<T> {
  private readonly T subj;

  public Keeper(T subj) {
    this.subj = subj;
  }
     
  public T GetValue() {
    return subj;
  }
}
