/*
 * Tells listeners about property changes, naming the property by string or by expression, and both
 * forms go to a Raise extension on the event. SetProperty acts only on a real change: optional
 * before callback, store, raise, then after callback; its expression form converts the expression
 * to a name and reuses the string form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using At.Soldera.Sms2.Shared.Utils.Extensions;

namespace At.Soldera.Sms2.Shared.Utils {
     /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
     [Serializable]
     public abstract class Notifiable : INotifyPropertyChanged {


          #region INotifyPropertyChanged Implementation

          /// <summary>
          /// The field target puts the attribute on the event's backing delegate, so subscribers
          /// are not serialized with the object and a deserialized copy starts with no listeners.
          /// </summary>
          [field: NonSerializedAttribute()]
          public event PropertyChangedEventHandler PropertyChanged;

          public void OnPropertyChanged( string propName ) {
               this.PropertyChanged.Raise( this, propName );
          }

          public void OnPropertyChanged<TResult>( Expression<Func<TResult>> propex ) {
               this.PropertyChanged.Raise( this, propex );
          }

          //obsolete. Use OnPropertyChanged(x=>property)
          public void NotifyPropertyChanged( string propName ) {
               OnPropertyChanged( propName );
          }

          //obsolete. Use OnPropertyChanged(x=>property)
          public void NotifyPropertyChanged<TResult>( Expression<Func<TResult>> propex ) {
               OnPropertyChanged( propex );
          }


          protected virtual void SetProperty<T>( ref T backingField, T value,
               string propertyName,
               Action before = null,
               Action after = null ) {
               // The default comparer uses IEquatable<T> when available and accepts nulls; setting
               // 3 over 3 runs no callback and raises nothing.
               if( !EqualityComparer<T>.Default.Equals( backingField, value ) ) {
                    if( before != null ) {
                         before();
                    }

                    backingField = value;
                    // Raised after the store so handlers reading the property see the new value,
                    // while before still sees the old one.
                    OnPropertyChanged( propertyName );

                    if( after != null ) {
                         after();
                    }
               }
          }


          protected virtual void SetProperty<T>( ref T backingField, T value,
               Expression<Func<T>> expression,
               Action before = null,
               Action after = null ) {
               //delegate to name based implementation
          SetProperty<T>( ref backingField, value, expression.ToName<T>(), before, after );
          }

          #endregion //INotifyPropertyChanged Implementation


     }
}
