using System;using UnityEngine;[Serializable]public class obstacles{}
