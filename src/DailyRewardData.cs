/*
 * Saved reward table: cash for days one to four and the base weapon index used on day five.
 */
using UnityEngine;
using DortaTix;

namespace CommandoX {
    [System.Serializable]
    public class DailyRewardData {
        public float day1Cash = 500f;
        public float day2Cash = 1000f;
        public float day3Cash = 2000f;
        public float day4Cash = 5000f;

        public int day5WeaponIdStart = 3;
    }


}
