using System;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    /// <summary>
    /// A dialog shown at a map position for a connection; its one button closes it and hands the
    /// connection on.
    /// </summary>
    public class UI1000_ConnectionOneButtonDialog : MonoBehaviour
    {
        #region Variables

        public Button button;
        /// <summary>
        /// Takes the connection's colour; left as it is for Color.clear.
        /// </summary>
        public Image img_tint;

        private Action<UI1000_ConnectionOneButtonDialog, C2010_Connection> onButton;
        private C2010_Connection connection;

        #endregion

        #region Showing

        public static UI1000_ConnectionOneButtonDialog ShowDialog(GameObject _prefab, Vector3 _position, Action<UI1000_ConnectionOneButtonDialog, C2010_Connection> _onButton, C2010_Connection _connection, Color _tint)
        {
            GameObject _instance = Instantiate(_prefab, _position, Quaternion.identity);
            UI1000_ConnectionOneButtonDialog _dialog = _instance.GetComponent<UI1000_ConnectionOneButtonDialog>();
            _dialog.onButton = _onButton;
            _dialog.connection = _connection;

            if (_dialog.img_tint != null && _tint != Color.clear)
            {
                _dialog.img_tint.color = _tint;
            }
            _dialog.button.onClick.AddListener(_dialog.OnButtonPressed);
            return _dialog;
        }

        /// <summary>
        /// Runs once: the dialog is gone before the callback can show the next one.
        /// </summary>
        private void OnButtonPressed()
        {
            button.onClick.RemoveListener(OnButtonPressed);
            gameObject.SetActive(false);
            Destroy(gameObject);
            onButton?.Invoke(this, connection);
        }

        #endregion
    }
}
