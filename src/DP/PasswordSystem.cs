/*
 * Copies the keyboard characters and the passcode out of the main data once DPMainDataHandler
 * reports it. The subscription is made in SetSystemDependencies, so both fields stay null until
 * that reply arrives.
 */
using System.Linq;
using Braravex.Engine;
using UnityEngine;

namespace Braravex.DP
{
    public class PasswordSystem : IDependencySystem
    {

        private char[] characters;
        private string password;

        public void SetSystemDependencies()
        {
            Main.GetSystem<DPMainDataHandler>().OnMainDataReceived += HandleOnMainDataReceived;
        }

        public void Initialize()
        {
        }

        public void Reset()
        {
        }

        private void HandleOnMainDataReceived(MainData mainData)
        {
            characters = mainData.keyboard.ToArray();
            password = mainData.passcode;
        }
    }
}
