/*
 * Asset holding a spreadsheet document key and sheet gids; its context-menu command opens each
 * listed sheet's edit page in the browser.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Vellatix.GoogleDocs
{
    public class GoogleSpreadsheetsInfo : ScriptableObject
    {
        public string docKey;

        [Header("gid's")]
        public string[] pages;

        [ContextMenu("Open in browser")]
        public void OpenPages()
        {
            foreach (var p in pages)
                Application.OpenURL(GoogleSpreadsheetsUtils.GetPageUrl(docKey, p));
        }
    }
}
