using CommunityToolkit.Mvvm.ComponentModel;

namespace ZALBERIO.ViewModels
{
    /// <summary>
    /// Encapsulates a value together with its selection state.
    /// </summary>
    /// <typeparam name="T">The type of the wrapped item.</typeparam>
    public class Selectable<T> : ObservableObject
    {
        /// <summary>
        /// Protected so that derived classes overriding IsSelected can read and write the state
        /// directly.
        /// </summary>
        protected bool _isSelected;

        /// <summary>
        /// Initializes a new instance of the <see cref="Selectable{T}"/> class with the specified item, not selected.
        /// </summary>
        /// <param name="item">The item of type <typeparamref name="T"/> that this wrapper encapsulates.</param>
        public Selectable(T item)
        {
            Item = item;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Selectable{T}"/> class with the specified item and selection state.
        /// </summary>
        /// <param name="item">The item of type <typeparamref name="T"/> that this wrapper encapsulates.</param>
        /// <param name="selected">The initial selection state.</param>
        public Selectable(T item, bool selected) : this(item)
        {
            // This writes the field, not IsSelected, so construction raises no PropertyChanged and
            // never calls an override of IsSelected.
            _isSelected = selected;
        }

        #region Wrapper facilities

        /// <summary>
        /// The wrapped item.
        /// </summary>
        public T Item { get; }

        #endregion Wrapper facilities

        public virtual bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        #region Wrapper magic

        /// <summary>
        /// Throws NullReferenceException when the wrapper is null.
        /// </summary>
        public static implicit operator T(Selectable<T> selectable) => selectable.Item;

        /// <summary>
        /// Always creates a new, unselected wrapper, so converting an item back and forth loses its
        /// selection state.
        /// </summary>
        public static implicit operator Selectable<T>(T item) => new (item);

        #endregion Wrapper magic
    }
}
