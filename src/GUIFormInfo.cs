namespace Vellatix
{
    using System.Collections.Generic;

    /// <summary>
    /// Информация о модуле.
    /// </summary>
    [DBPrefab(typeof(GUIForm))]
    public class GUIFormInfo : DBItem, IGUIFormInfo
    {
        /// <summary>
        /// Слой окна.
        /// </summary>
        public GUILayerInfo layer;

        /// <summary>
        /// Окна, которые должны быть открыты
        /// для открытия этого окна.
        /// </summary>
        [NotNullField]
        public GUIFormInfo[] contexts;

        /// <summary>
        /// Доступность для принудительной очистки.
        /// </summary>
        public bool pool = true;

        /// <summary>
        /// Разрешение на принудительное закрытие окна.
        /// </summary>
        bool IGUIFormInfo.pool => this.pool;

        /// <summary>
        /// Exposes the serialized layer through the interface.
        /// </summary>
        IGUIFormLayerInfo IGUIFormInfo.layer => this.layer;

        /// <summary>
        /// The contexts array is handed out as the relations collection. Being an array, it has a
        /// fixed size, so Add or Remove on it throws.
        /// </summary>
        ICollection<IGUIFormInfo> IGUIRelations.relations => this.contexts;
    }
}
