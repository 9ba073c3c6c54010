namespace Ralnevio.Triceps.Core.Searcher.Models
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Ralnevio.Triceps.Core.Entities;

	/// <summary>
	/// Базовый класс для хранения документа в поиске, помимо помонтых полей,
	/// держит также ссылку на сущность
	/// </summary>
	public abstract class SearchItem
	{
		/// <summary>
		/// Throws if the entity has no ID yet, because Value is read from a nullable.
		/// </summary>
		public int Id { get {return this.Entity.ID.Value; } }
		public Guid Uuid { get { return this.Entity.Uuid; } }
		public long Version { get {return this.Entity.Version; } }

		public abstract string Title { get; } // из-за этого нельзя отправлять DTO

		public TricepsEntityBase Entity { get; set; }


		/// <summary>
		/// Штрихкоды для всех штук, кроме BarcodeItem, там, где их не может быть, поле null.
		/// Сам же BarcodeItem наследует не Title напрямую, а берёт Title из настоящего своего члена
		/// !!! Добавляя новые классы, тут нужно помнить про это.
		/// </summary>
		public List<BarcodeItem> Barcodes { get; set; }

		// Вспомогательный, для удобства отображения
		public string Barcode
		{
			get
			{
				// Shows only the first barcode. It is null when Barcodes is null or empty.
				return Barcodes?.FirstOrDefault()?.NormalizedCode;
			}
		}

		public override string ToString()
		{
			return this.Title;
		}
	}


	/// <summary> Для поиска одного из участников сделки </summary>
	public class AgentItem : SearchItem
	{

		/// <summary>
		/// The cast throws if Entity is not an Agent, and so does every property below that reads
		/// through it.
		/// </summary>
		public Agent Agent { get { return (Agent)this.Entity; } }
		public bool IsDisabled { get { return this.Agent.IsDisabled; } }

		public Byte AgentType { get { return (Byte)this.Agent.AgentType; } } // одно из значений из AgentContractorType
		public Byte AgentFaceType { get { return (Byte)this.Agent.AgentFaceType; } } // AgentFaceType.Person, AgentFaceType.Organization
		public string Name { get { return this.Agent.Name; } }
		public string Comment { get { return this.Agent.Comment; } }
		public string Inn { get { return this.Agent.Inn; } }

		public string LegalName { get { return this.Agent.LegalName; } }
		public string LastName { get { return this.Agent.LastName; } }
		public string FirstName { get { return this.Agent.FirstName; } }
		public string MiddleName { get { return this.Agent.MiddleName; } }
		public string Nickname { get { return this.Agent.Nickname; } }

		/// <summary>
		/// Tries Name first, then the legal name for organizations, then the three name parts.
		/// String.Join keeps empty parts, so missing parts leave extra spaces.
		/// </summary>
		public override string ToString()
		{
			if (!String.IsNullOrEmpty(this.Name))
				return Name;
			if (this.AgentFaceType == (Byte)Entities.AgentFaceType.Legal && !String.IsNullOrEmpty(this.LegalName))
				return this.LegalName;
			return String.Join(" ", this.LastName, this.FirstName, this.MiddleName);
		}

		public List<ContactItem> ContactItems { get; set; }
        public List<VehicleItem> VehicleItems { get; set; } 

		public override string Title
		{
			get
			{
				// Organizations use the legal name. Persons use the name parts joined by AddVal,
				// which skips empty ones. A blank result falls back to Name, e.g. "42: Ivanov
				// Petr".
				var title = (this.AgentFaceType == (Byte)Entities.AgentFaceType.Legal)
					? this.LegalName
					: "".AddVal("", this.LastName).AddVal(" ", this.FirstName).AddVal(" ", this.MiddleName);
				title = String.IsNullOrWhiteSpace(title) ? this.Name : title;
				return $"{this.Id}: {title}";
			}
		}

	}


	public class ContactItem : SearchItem
	{

		public Contact Contact { get { return (Contact)this.Entity; } }
		public int AgentID { get; set; }

		public Byte ContactType { get { return (Byte)this.Contact.Type; } }
		public string Value { get { return this.Contact.Value; } }
		public string Comment { get { return this.Contact.Comment; } }

		public override string Title
		{
			get { return this.Value; }
		}
	}


	public class VehicleItem : SearchItem
	{

		public Vehicle Vehicle { get { return (Vehicle)this.Entity; } }
		public int AgentID { get; set; }

		// analog Сущности
		public string VehicleVendor { get { return this.Vehicle.Vendor?.Name; } }
		public string VehicleModel { get { return this.Vehicle.Model; } }
		public string RegisterNumber { get { return this.Vehicle.RegisterNumber; } }
		public string VIN { get { return this.Vehicle.VIN; } }
		public string FrameNumber { get { return this.Vehicle.FrameNumber; } }
		public string EngineNumber { get { return this.Vehicle.EngineNumber; } }
		public string Transmission { get { return this.Vehicle.Transmission; } }
		public string Complectation { get { return this.Vehicle.Complectation; } }
		public string FrameModel { get { return this.Vehicle.FrameModel; } }
		public bool IsDeleted { get { return this.Vehicle.IsDeleted; } }

		public override string Title
		{
			get
			{
				// Vendor and model, or an empty string when both are missing.
				return ""
				.AddVal("", this.VehicleVendor)
				.AddVal(" ", this.VehicleModel);
			}
		}
	}


	public class ProductItem : SearchItem
	{

		public Product Product { get { return (Product)this.Entity; } }

		public bool Active { get { return this.Product.Active; } }
		public string Vendor { get { return this.Product.Vendor?.Name; } } // Имя производителя как гарантия вменяемости
		public string Name { get { return this.Product.Name; } } // Name очищенный от производителя
		public string OEM { get { return this.Product.OEM; } }
		public string Comment { get { return this.Product.Comment; } }

		public string OriginalName { get { return this.Product.OriginalName; } }
		public string Description { get { return this.Product.Description; } }


		public override string Title
		{
			get
			{
				// The Id prefix is always present, e.g. "15: " when vendor, name and OEM are all
				// empty.
				return this.Id + ": "
					+ "".AddVal("", this.Vendor)
					.AddVal(" ", this.Name)
					.AddVal(" ", this.OEM);
			}
		}

	}

	public class ServiceItem : SearchItem
	{

		public Service Service { get { return (Service)this.Entity; } }

		public string Name { get { return this.Service.Name; } }
		public string Comment { get { return this.Service.Comment; } }
		public string Recomendations { get { return this.Service.Recomendations; } }
		public string Specifications { get { return this.Service.Specifications; } }
		public bool IsActive { get { return !this.Service.Obsolete; } }

		public override string Title
		{
			get
			{
				return "".AddVal("", this.Name)
					.AddVal(" ", this.Comment);
			}
		}

	}

	public class BarcodeItem : SearchItem
	{

		public Barcode Barcode { get { return (Barcode)this.Entity; } }

		/// <summary>
		/// Throws when the barcode has no reference ID.
		/// </summary>
		public int RefId { get { return this.Barcode.ReferenceID.Value; } }
		public string RefType { get { return this.Barcode.ReferenceType; } } // тип сущности, к которой привязан штрихкод, лучше понимать по-шаблону (item.Barcode.ReferenceTypeAsPropertyClassName == typeof(Product).Name)
		public string Code { get { return this.Barcode.Code; } }// реальный код из железки, мб с разделителями, для поиска как есть не годится, для поиска нужно убрать всё, кроме алфанумверика и маленькие английские буквы большими. Свойство NormalizedCode возвращает нормализованый barcode

		string _normalizedCode;
		/// <summary>
		/// Normalized on first read and cached. A later change to Code is not reflected.
		/// </summary>
		public string NormalizedCode { get { return _normalizedCode ?? (_normalizedCode = Utils.OemUtils.NormalizeBarcode(Code)); } }

		public override string Title
		{
			get
			{
				return "".AddVal("", this.RefType)
					.AddVal(" ", this.Code);
			}
		}

	}
}
