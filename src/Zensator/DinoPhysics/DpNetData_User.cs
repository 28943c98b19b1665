/*
 * Serializable user record holding an ID and a password string.
 */
using System;
using UnityEngine;

namespace Zensator.DinoPhysics
{
    [Serializable]
    public class DpNetData_User : DpNetData
    {
        public string UserID;
        public string Password;
    }
}
