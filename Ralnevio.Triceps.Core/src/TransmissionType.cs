/*
 * Transmission kinds numbered 0–3: not defined, automatic, manual, or variator, as the inline
 * comments mark.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Elvezo.ComponentModel;

namespace Ralnevio.Triceps.Core.Entities
{
	public enum TransmissionType
	{
		NotDefined = 0, //Не определено
		AT = 1, //АКПП
		MT = 2, //МКПП
		CVT = 3 //Вариатор
	}
}
