using System;using UnityEngine;[Serializable]public class enemy{public GameObject E1;public GameObject E2;public GameObject E3;public GameObject E4;public GameObject MiniBoss1;}
