/*
 * Provides typed entity lookups, conversion between document numbers and barcode text, and lookup
 * of entities by barcode hash or document number. Most methods pass an entity type plus an
 * EntityID, a UUID or a property Condition to the inherited Load or List, then cast what comes
 * back. BarcodeFromNumber and NumberFromBarcode are an encoder/decoder pair: they rewrite letters
 * through four parallel lookup strings, using '%' escapes and Latin/Cyrillic mode markers.
 * ConvertBarcodeHash applies the same letter mapping without escapes or markers. GetBarcodeHash
 * joins a site prefix, an entity-kind letter and a zero-padded ID, and TryToGetEntityByBarcodeHash
 * splits such a hash back apart to load the entity.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Elvezo.Collections;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
    public partial class EntityDomainTriceps : EntityDomainSourced
    {
        /// <summary>
        /// Each Get* loader below follows the same pattern: pass the entity type and either an
        /// EntityID or a Guid UUID to the inherited Load, then cast the result to the requested
        /// type. The two overloads differ only in which identifier Load looks up by.
        /// </summary>
        public Enterprise GetEnterprise(Guid uuid)
        {
            return (Enterprise)Load(typeof(Enterprise), uuid);
        }

        public ProductSupplier GetProductSupplier(EntityID id)
        {
            return (ProductSupplier)Load(typeof(ProductSupplier), id);
        }

        public ProductSupplier GetProductSupplier(Guid uuid)
        {
            return (ProductSupplier)Load(typeof(ProductSupplier), uuid);
        }

        public ProductSupplier GetProductSupplierByPrefix(string prefix)
        {
            // Builds a single equality filter Prefix == prefix and asks List for every matching
            // ProductSupplier.
            Condition condition = new Condition(Expression.Equal(Expression.Property("Prefix"), Expression.Constant(prefix)));
            ProductSupplierCollection suppliers = (ProductSupplierCollection)List(typeof(ProductSupplier), "Condition", condition);
            // No supplier with this prefix gives null instead of an exception. If several
            // suppliers share the prefix, the one returned is whichever List places first.
            if(suppliers.Count==0)
                return null;
            return suppliers[0];
        }

        public ProductOrderWorkflow GetProductOrderWorkflow(Guid uuid)
        {
            return (ProductOrderWorkflow)Load(typeof(ProductOrderWorkflow), uuid);
        }

        public ProductGroup GetProductGroup(EntityID id)
        {
            return (ProductGroup)Load(typeof(ProductGroup), id);
        }

        public ProductGroup GetProductGroup(Guid uuid)
        {
            return (ProductGroup)Load(typeof(ProductGroup), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="AgentGroup"/>.
        /// </summary>
        /// <param name="id">Идентификатор узла дерева <see cref="AgentGroup"/>.</param>
        /// <returns>Объект <see cref="AgentGroup"/>.</returns>
        public AgentGroup GetAgentGroup(EntityID id)
        {
            return (AgentGroup)Load(typeof(AgentGroup), id);
        }

        /// <summary>
        /// Возвращает объект <see cref="AgentGroup"/>.
        /// </summary>
        /// <param name="uuid">UUID группы.</param>
        /// <returns>Объект <see cref="AgentGroup"/>.</returns>
        public AgentGroup GetAgentGroup(Guid uuid)
        {
            return (AgentGroup)Load(typeof(AgentGroup), uuid);
        }

        public DiscussionMessage GetDiscussionMessage(EntityID id)
        {
            return (DiscussionMessage)Load(typeof(DiscussionMessage), id);
        }
        public DiscussionMessage GetDiscussionMessage(Guid uuid)
        {
            return (DiscussionMessage)Load(typeof(DiscussionMessage), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="Note"/>.
        /// </summary>
        /// <param name="id">EntityID комментария.</param>
        /// <returns>Объект <see cref="Note"/>.</returns>
        public Note GetNote(EntityID id)
        {
            return (Note)Load(typeof(Note), id);
        }

        /// <summary>
        /// Возвращает объект <see cref="Note"/>.
        /// </summary>
        /// <param name="uuid">UUID комментрая.</param>
        /// <returns>Объект <see cref="Note"/>.</returns>
        public Note GetNote(Guid uuid)
        {
            return (Note)Load(typeof(Note), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="NoteCollection"/>.
        /// </summary>
        /// <param name="order">Заказ.</param>
        /// <returns>Коллекция комментариев.</returns>
        public NoteCollection GetNode(ProductOrder order)
        {
            // Notes are linked to their owner by a type-name string plus the owner's ID value, so
            // both must match: ReferenceType equal to "ProductOrder" and Reference equal to
            // order.ID.Value. An order with ID 42 therefore matches notes with ReferenceType
            // "ProductOrder" and Reference 42.
            Condition condition = new Condition(Expression.And(Expression.Equal(Expression.Property("ReferenceType"), Expression.Constant("ProductOrder")), Expression.Equal(Expression.Property("Reference"), Expression.Constant(order.ID.Value))));
            return (NoteCollection)List(typeof(Note), "Condition", condition);
        }

        public DiscussionTopic GetDiscussionTopic(EntityID id)
        {
            return (DiscussionTopic)Load(typeof(DiscussionTopic), id);
        }
        public DiscussionTopic GetDiscussionTopic(Guid uuid)
        {
            return (DiscussionTopic)Load(typeof(DiscussionTopic), uuid);
        }

        public DiscussionCategory GetDiscussionCategory(EntityID id)
        {
            return (DiscussionCategory)Load(typeof(DiscussionCategory), id);
        }
        public DiscussionCategory GetDiscussionCategory(Guid uuid)
        {
            return (DiscussionCategory)Load(typeof(DiscussionCategory), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="Agent"/>.
        /// </summary>
        /// <param name="uuid">UUID агента.</param>
        /// <returns>Объект <see cref="Agent"/>.</returns>
        public Agent GetAgent(Guid uuid)
        {
            return (Agent)Load(typeof(Agent), uuid);
        }


        public SupplyItem GetSupplyItem(EntityID id)
        {
            return (SupplyItem)Load(typeof(SupplyItem), id);
        }

        public SupplyItem GetSupplyItem(Guid uuid)
        {
            return (SupplyItem)Load(typeof(SupplyItem), uuid);
        }

        public Site GetSite(EntityID id)
        {
            return (Site)Load(typeof(Site), id);
        }

        public Site GetSite(Guid uuid)
        {
            return (Site)Load(typeof(Site), uuid);
        }

        public ExecutionRequest GetExecutionRequest(EntityID id)
        {
            return (ExecutionRequest)Load(typeof(ExecutionRequest), id);
        }

        public ExecutionRequest GetExecutionRequest(Guid uuid)
        {
            return (ExecutionRequest)Load(typeof(ExecutionRequest), uuid);
        }

        public Transport GetTransport(EntityID id)
        {
            return (Transport)Load(typeof(Transport), id);
        }

        public Transport GetTransport(Guid uuid)
        {
            return (Transport)Load(typeof(Transport), uuid);
        }

        public Station GetStation(EntityID id)
        {
            return (Station)Load(typeof(Station), id);
        }

        public Station GetStation(Guid uuid)
        {
            return (Station)Load(typeof(Station), uuid);
        }

        public Post GetPost(EntityID id)
        {
            return (Post)Load(typeof(Post), id);
        }

        public Post GetPost(Guid uuid)
        {
            return (Post)Load(typeof(Post), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="Supply"/>.
        /// </summary>
        /// <param name="id">EntityID объекта.</param>
        /// <returns>Объект <see cref="Supply"/>.</returns>
        public Supply GetSupply(EntityID id)
        {
            return (Supply)Load(typeof(Supply), id);
        }

        /// <summary>
        /// Возвращает объект <see cref="Supply"/>.
        /// </summary>
        /// <param name="uuid">UUID объекта.</param>
        /// <returns>Объект <see cref="Supply"/>.</returns>
        public Supply GetSupply(Guid uuid)
        {
            return (Supply)Load(typeof(Supply), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="SupplyReturn"/>.
        /// </summary>
        /// <param name="uuid">UUID объекта.</param>
        /// <returns>Объект <see cref="SupplyReturn"/>.</returns>
        public SupplyReturn GetSupplyReturn(Guid uuid)
        {
            return (SupplyReturn)Load(typeof(SupplyReturn), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="SupplyChange"/>.
        /// </summary>
        /// <param name="id">EntityID объекта.</param>
        /// <returns>Объект <see cref="SupplyChange"/>.</returns>
        public SupplyChange GetSupplyChange(EntityID id)
        {
            return (SupplyChange)Load(typeof(SupplyChange), id);
        }

        /// <summary>
        /// Возвращает объект <see cref="SupplyChange"/>.
        /// </summary>
        /// <param name="uuid">UUID объекта.</param>
        /// <returns>Объект <see cref="SupplyChange"/>.</returns>
        public SupplyChange GetSupplyChange(Guid uuid)
        {
            return (SupplyChange)Load(typeof(SupplyChange), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="Payment"/>.
        /// </summary>
        /// <param name="id">EntityID объекта.</param>
        /// <returns>Объект <see cref="Payment"/>.</returns>
        public Payment GetPayment(EntityID id)
        {
            return (Payment)Load(typeof(Payment), id);
        }

        /// <summary>
        /// Возвращает объект <see cref="Payment"/>.
        /// </summary>
        /// <param name="uuid">UUID объекта.</param>
        /// <returns>Объект <see cref="Payment"/>.</returns>
        public Payment GetPayment(Guid uuid)
        {
            return (Payment)Load(typeof(Payment), uuid);
        }


        /// <summary>
        /// Возвращает объект <see cref="PaymentType"/>.
        /// </summary>
        /// <param name="id">EntityID объекта.</param>
        /// <returns>Объект <see cref="PaymentType"/>.</returns>
        public PaymentType GetPaymentType(EntityID id)
        {
            return (PaymentType)Load(typeof(PaymentType), id);
        }

        /// <summary>
        /// Возвращает объект <see cref="PaymentType"/>.
        /// </summary>
        /// <param name="uuid">UUID объекта.</param>
        /// <returns>Объект <see cref="PaymentType"/>.</returns>
        public PaymentType GetPaymentType(Guid uuid)
        {
            return (PaymentType)Load(typeof(PaymentType), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="BankPayment"/>.
        /// </summary>
        /// <param name="uuid">UUID объекта.</param>
        /// <returns>Объект <see cref="BankPayment"/>.</returns>
        public BankPayment GetBankPayment(Guid uuid)
        {
            return (BankPayment)Load(typeof(BankPayment), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="PaymentRequest"/>.
        /// </summary>
        /// <param name="uuid">UUID объекта.</param>
        /// <returns>Объект <see cref="PaymentRequest"/>.</returns>
        public PaymentRequest GetPaymentRequest(Guid uuid)
        {
            return (PaymentRequest)Load(typeof(PaymentRequest), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="ContractType"/>.
        /// </summary>
        /// <param name="id">EntityID объекта.</param>
        /// <returns>Объект <see cref="ContractType"/>.</returns>
        public ContractType GetContractType(EntityID id)
        {
            return (ContractType)Load(typeof(ContractType), id);
        }

        /// <summary>
        /// Возвращает объект <see cref="ContractType"/>.
        /// </summary>
        /// <param name="uuid">UUID объекта.</param>
        /// <returns>Объект <see cref="ContractType"/>.</returns>
        public ContractType GetContractType(Guid uuid)
        {
            return (ContractType)Load(typeof(ContractType), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="ForceMajeur"/>.
        /// </summary>
        /// <param name="uuid">UUID объекта.</param>
        /// <returns>Объект <see cref="ForceMajeur"/>.</returns>
        public ForceMajeur GetForceMajeur(Guid uuid)
        {
            return (ForceMajeur)Load(typeof(ForceMajeur), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="ConfigurationParameter"/>.
        /// </summary>
        /// <param name="id">EntityID объекта.</param>
        /// <returns>Объект <see cref="ConfigurationParameter"/>.</returns>
        public ConfigurationParameter GetConfigurationParameter(EntityID id)
        {
            return (ConfigurationParameter)Load(typeof(ConfigurationParameter), id);
        }

        /// <summary>
        /// Возвращает объект <see cref="ConfigurationParameter"/>.
        /// </summary>
        /// <param name="uuid">UUID объекта.</param>
        /// <returns>Объект <see cref="ConfigurationParameter"/>.</returns>
        public ConfigurationParameter GetConfigurationParameter(Guid uuid)
        {
            return (ConfigurationParameter)Load(typeof(ConfigurationParameter), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="ConfigurationRole"/>.
        /// </summary>
        /// <param name="id">EntityID объекта.</param>
        /// <returns>Объект <see cref="ConfigurationRole"/>.</returns>
        public ConfigurationRole GetConfigurationRole(EntityID id)
        {
            return (ConfigurationRole)Load(typeof(ConfigurationRole), id);
        }

        /// <summary>
        /// Возвращает объект <see cref="ConfigurationRole"/>.
        /// </summary>
        /// <param name="uuid">UUID объекта.</param>
        /// <returns>Объект <see cref="ConfigurationRole"/>.</returns>
        public ConfigurationRole GetConfigurationRole(Guid uuid)
        {
            return (ConfigurationRole)Load(typeof(ConfigurationRole), uuid);
        }

        /// <summary>
        /// Возвращает объект <see cref="WarehouseQuantityCorrection"/>.
        /// </summary>
        /// <param name="id">EntityID объекта.</param>
        /// <returns>Объект <see cref="WarehouseQuantityCorrection"/>.</returns>
        public WarehouseQuantityCorrection GetWarehouseQuantityCorrection(EntityID id)
        {
            return (WarehouseQuantityCorrection)Load(typeof(WarehouseQuantityCorrection), id);
        }

        /// <summary>
        /// Возвращает объект <see cref="WarehouseQuantityCorrection"/>.
        /// </summary>
        /// <param name="uuid">UUID объекта.</param>
        /// <returns>Объект <see cref="WarehouseQuantityCorrection"/>.</returns>
        public WarehouseQuantityCorrection GetWarehouseQuantityCorrection(Guid uuid)
        {
            return (WarehouseQuantityCorrection)Load(typeof(WarehouseQuantityCorrection), uuid);
        }

        public Conversation GetConversation(Guid uuid)
        {
            return (Conversation)Load(typeof(Conversation), uuid);
        }

        public Conversation GetConversation(EntityID id)
        {
            return (Conversation)Load(typeof(Conversation), id);
        }

        public Task GetTask(Guid uuid)
        {
            return (Task)Load(typeof(Task), uuid);
        }

        public Team GetTeam(Guid uuid)
        {
            return (Team)Load(typeof(Team), uuid);
        }

        public Team GetTeam(EntityID id)
        {
            return (Team)Load(typeof(Team), id);
        }


        public ExternalObjectBind GetExternalObjectBind(string externalSource, string externalType, string externalId)
        {
            // The three equalities are nested with AND, so a bind matches only when source,
            // external type and external id all equal the arguments.
            Condition condition = new Condition(Expression.And(Expression.Equal(Expression.Property("ExternalSource"), Expression.Constant(externalSource)), 
                Expression.And(Expression.Equal(Expression.Property("ExternalType"), Expression.Constant(externalType)), 
                Expression.Equal(Expression.Property("ExternalId"), Expression.Constant(externalId)))));
            // Load is used with the condition rather than List, so the caller gets a single
            // ExternalObjectBind instead of a collection.
            ExternalObjectBind extObjBind = (ExternalObjectBind)Load(typeof(ExternalObjectBind), "Condition", condition);
            return extObjBind;
        }

        public ExternalObjectBind GetExternalObjectBind(string externalSource, string externalType, Guid uuid)
        {
            // The internal side is stored and compared as text, so the Guid is turned into a
            // string with Guid.ToString(). That is the default hyphenated, lowercase-hex form, and
            // a stored value in any other format will not match.
            Condition condition = new Condition(Expression.And(Expression.Equal(Expression.Property("ExternalSource"), Expression.Constant(externalSource)), 
                Expression.And(Expression.Equal(Expression.Property("ExternalType"), Expression.Constant(externalType)), 
                Expression.Equal(Expression.Property("InternalUuid"), Expression.Constant(uuid.ToString())))));
            ExternalObjectBind extObjBind = (ExternalObjectBind)Load(typeof(ExternalObjectBind), "Condition", condition);
            return extObjBind;
        }

        #region Штриходов

        /// <summary>
        /// Метод преобразует номер в штрихкод.
        /// </summary>
        /// <param name="number">Номер файла.</param>
        /// <returns>Строка штрихкода.</returns>
        public static string BarcodeFromNumber(string number)
        {
            // Null is rejected, but an empty number gives an empty barcode without the leading "1"
            // marker. NumberFromBarcode also turns an empty string into an empty string.
            if(number == null)
                throw new ArgumentNullException("number");

            if(number.Length == 0)
                return string.Empty;

            // Tracks whether the output is in Latin mode, where unmapped letters are written as
            // they are. The encoder starts in the default mode, which is also the decoder's
            // starting state.
            bool latinAlphabet = false;
            StringBuilder barcode = new StringBuilder();
            // Every non-empty barcode begins with "1". NumberFromBarcode checks this control
            // symbol and returns an empty number when it is missing.
            barcode.Append("1");

            int iPos;
            for( int i = 0; i < number.Length; i++)
            {
                // Letters are uppercased first, so "a" and "A" encode the same way, and the
                // decoder cannot recover the original case.
                char chr = char.ToUpper(number[i]);
                //if another symbol is alphabet letter switch to Cyrillic/Latin
                if (char.IsLetter(chr))
                {
                    // _ruSimple and _enSimple are parallel strings: a letter found at index i in
                    // _ruSimple is written as the single character at index i in _enSimple, with
                    // no escape.
                    iPos = _ruSimple.IndexOf(chr);
                    //if the letter corresponds to the same lat letter
                    if( iPos != -1 )
                    {
                        // A mapped letter is only valid outside Latin mode. If the previous letter
                        // switched to Latin, "%0" is written first so the decoder returns to
                        // mapped mode.
                        if (latinAlphabet)
                        {
                            latinAlphabet = false;
                            barcode.Append("%0");
                        }

                        barcode.Append(_enSimple[iPos]);
                    }
                    else 
                    {
                        // A letter with no one-character match is looked up in _ruComplex. It is
                        // written as '%' followed by the character at the same index in
                        // _enComplex.
                        iPos = _ruComplex.IndexOf(chr);
                        //if this letter corresponds to the „two“ letter
                        if (iPos != -1)
                        {
                            // Escaped letters are also decoded only in the default mode, which is
                            // why Latin mode is left with "%0" before the escape is written.
                            if (latinAlphabet)
                            {
                                latinAlphabet = false;
                                barcode.Append("%0");
                            }

                            //sets the replacement symbol
                            barcode.Append("%" + _enComplex[iPos]);
                        }
                        else
                        {
                            // the letter does not correspond to other
                            if(!latinAlphabet)
                            {
                                //switch to Latin alphabet
                                latinAlphabet = true;
                                // Any other letter is written as it is, after a "%1" marker if
                                // Latin mode is not already on. Later unmapped letters reuse that
                                // mode without repeating the marker.
                                barcode.Append("%1");
                            }
                            barcode.Append(chr);
                        }
                            
                    }
                }
                else
                {
                    // A literal '%' is doubled because '%' introduces every escape and mode
                    // marker. For example, "5%" encodes to "15%%".
                    if (chr == '%')
                        barcode.Append("%%");
                    else
                    {
                        // Only digits and the characters "-.$/+ " pass through unchanged. Any
                        // other non-letter, such as '#', makes the whole conversion throw instead
                        // of dropping the character.
                        if(char.IsDigit(chr) || "-.$/+ ".IndexOf(chr)!=-1)
                            barcode.Append(chr);
                        else
                        {
                            throw new InvalidOperationException(LS.CannotTranlsateBarcode);
                        }
                    }
                }
         
            }

            // Worked example: "12-5" contains no letters, so the result is the marker plus the
            // input, "112-5".
            return barcode.ToString();
        }
        
        /// <summary>
        /// Превращает штрихкод в номер.
        /// </summary>
        /// <param name="barcode">Штрихкод.</param>
        /// <returns>Номер файла.</returns>
        public static string NumberFromBarcode(string barcode)
        {
            if(barcode == null)
                throw new ArgumentNullException("barcode");

            // As in the encoder, null throws and an empty barcode gives an empty number.
            if(barcode.Length == 0)
                return string.Empty;

            StringBuilder number = new StringBuilder();

            //Latin alphabet flag
            bool latinAlphabet = false;
            int iPos;
            char chr;

            // A barcode that does not start with the control symbol '1' produces an empty string
            // rather than an exception, so callers cannot tell it from an empty input.
            char c = barcode[0];
            // check the control symbol
            if (c != '1')
               return number.ToString();

            // Decoding starts at index 1, after the control symbol.
            for (int i = 1; i < barcode.Length; i++)
            {
                chr = barcode[i];
                // '%' always begins a two-character sequence, so a '%' as the last character
                // cannot be decoded and throws.
                if (chr == '%')
                {
                    // if the substitution symbol is at the end
                    if (i == barcode.Length - 1)
                        throw new InvalidOperationException(LS.CannotTranlsateBarcode);

                    // The pre-increment consumes the character after '%', so the loop's own i++
                    // moves past the whole two-character sequence.
                    chr = barcode[++i];
                    // "%%" decodes to a single literal '%', the reverse of the encoder's doubling.
                    if (chr == '%')
                    {
                        number.Append(chr);
                        continue;
                    }

                    //switch!
                    if (chr == '1')
                    {
                        // "%1" turns Latin mode on and adds nothing to the output. Characters
                        // after it are copied as they are until a "%0" appears.
                        latinAlphabet = true;
                        continue;
                    }

                    if (chr =='0')
                    {
                        // "%0" turns Latin mode off, so the following letters are mapped back
                        // through the simple table again.
                        latinAlphabet =  false;
                        continue;
                    }

                    // Any other escaped character must be found in _enComplex, and it is accepted
                    // only outside Latin mode. It then becomes the _ruComplex character at the
                    // same index.
                    iPos = _enComplex.IndexOf(chr);
                    if( (iPos != -1) )
                    {
                        if (!latinAlphabet)
                        {
                            number.Append(_ruComplex[iPos]);
                            continue;
                        }
                    }

                    // An escape that is not '%', '0', '1' or a complex-table character outside
                    // Latin mode cannot have come from BarcodeFromNumber, so it throws.
                    throw new InvalidOperationException(LS.CannotTranlsateBarcode);
                }


                //adds on figures
                if (char.IsDigit(chr) || "-.$/+ ".IndexOf(chr) != -1 || latinAlphabet)
                {
                    // Digits and "-.$/+ " are copied as they are in both modes, and in Latin mode
                    // every character is copied. For example, in "1%1X", the X after the "%1"
                    // marker is copied as it is.
                    number.Append(chr);
                }
                else    //running through English letters
                {
                    // Outside Latin mode, any remaining character must appear in _enSimple and is
                    // replaced by the _ruSimple character at the same index. Anything else throws.
                    iPos = _enSimple.IndexOf(chr);
                    if (iPos != -1)
                    {
                        number.Append(_ruSimple[iPos]);
                    }
                    else
                    {
                        throw new InvalidOperationException(LS.CannotTranlsateBarcode);
                    }
                    
                }
            }

            // Round-trip example: "15%%" decodes to "5%", and "112-5" decodes to "12-5".
            return number.ToString();
        }

        public static string ConvertBarcodeHash(string number)
        {
            if (number == null)
                throw new ArgumentNullException("number");

            if (number.Length == 0)
                return string.Empty;

            // Uses the same letter tables as BarcodeFromNumber, but without markers or escapes. A
            // complex letter becomes its single _enComplex character, and every other character,
            // including unmapped letters, '%' and punctuation, is copied. Each input character
            // yields exactly one output character, so the length is kept.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < number.Length; i++)
            {
                char chr = char.ToUpper(number[i]);
                if (char.IsLetter(chr))
                {
                    int iPos = -1;
                    // The simple table takes priority over the complex table when a letter is
                    // searched in both.
                    if(_ruSimple.IndexOf(chr) != -1)
                    {
                        iPos = _ruSimple.IndexOf(chr);
                        sb.Append(_enSimple[iPos]);
                    }
                    else if(_ruComplex.IndexOf(chr) != -1)
                    {
                        iPos = _ruComplex.IndexOf(chr);
                        sb.Append(_enComplex[iPos]);
                    }
                    else
                    {
                        // Unmapped letters are kept in their uppercased form. Unlike the encoder,
                        // this method never throws on unexpected characters.
                        sb.Append(chr);
                    }
                }
                else
                {
                    sb.Append(chr);
                }
            }

            return sb.ToString();
        }

        public static string GetBarcodeHash(EntityBase entity, Site currentSite)
        {
            // Produces the hash in three parts: two site characters, one kind letter, then the ID.
            string officePrefix = GetBarcodeHashOfficePrefix(currentSite);

            string entityPrefix = GetBarcodeHashEntityPrefix(entity);

            // The ID is zero-padded to nine digits. For example, a site coded "105" and a
            // SupplyItem with ID 42 give "05" + "S" + "000000042" = "05S000000042". An ID with
            // more than nine digits makes the hash longer than 12 characters, and
            // TryToGetEntityByBarcodeHash accepts only a length of exactly 12.
            return officePrefix + entityPrefix + string.Format("{0:D9}", entity.ID.Value);
        }
        
        public static string GetBarcodeHashOfficePrefix(Site currentSite)
        {
            // The code is trimmed before its length is checked, so surrounding spaces neither
            // count toward the two characters nor appear in the prefix.
            string temp = currentSite.Code.Trim();
            string prefixClient = "";
            
            switch(temp.Length)
            {
                case 0:
                    // An empty site code gives "00".
                    prefixClient = "00";
                    break;
                case 1:
                    // A one-character code is left-padded with '0', so "7" becomes "07".
                    prefixClient = "0" + temp;
                    break;
                default:
                    // Longer codes keep only their last two characters, so "1234" becomes "34". As
                    // a result, different sites whose codes share that ending get the same prefix.
                    prefixClient = temp.Substring(temp.Length - 2);
                    break;
            }

            // The prefix goes through ConvertBarcodeHash, so letters are mapped the same way on
            // both the building and matching sides, and the result is still two characters long.
            return ConvertBarcodeHash(prefixClient);
        }
        
        public static string GetBarcodeHashEntityPrefix(IEntity entity)
        {
            // Only two kinds have a letter; every other entity gets "_".
            // GetEntityTypeByBarcodeHashEntityPrefix maps "_" to no type, so such hashes cannot be
            // resolved back.
            string prefixClient = "_";

            if (entity is SupplyItem)
            {
                prefixClient = "S";
            }
            else if (entity is SaleItem)
            {
                prefixClient = "P";
            }
	        
            return prefixClient;
        }

        public static Type GetEntityTypeByBarcodeHashEntityPrefix(string entityPrefix)
        {
            // The reverse of GetBarcodeHashEntityPrefix: "S" and "P" give their types, and any
            // other string gives null.
            Type entityType = null;

            switch(entityPrefix)
            {
                case "S":
                    entityType = typeof(SupplyItem);
                    break;
                case "P":
                    entityType = typeof(SaleItem);
                    break;
            }
	        
            return entityType;
        }

        public IEntity TryToGetEntityByBarcodeHash(string barcodeHash, Site currentSite)
        {
            IEntity barcodeEntity = null;

            // Only a hash of exactly 12 characters is parsed: 2 for the office, 1 for the kind and
            // 9 for the ID. Any other length returns null without throwing.
            if (barcodeHash.Length == 12)
            {
                // For "05S000000042" the parts are "05", "S" and "000000042".
                string officePrefix = barcodeHash.Substring(0, 2);
                string entityPrefix = barcodeHash.Substring(2, 1);
                string id = barcodeHash.Substring(3, 9);

                // A hash made at another site, meaning its prefix differs from the current site's
                // converted prefix, is ignored and null is returned.
                if (officePrefix == GetBarcodeHashOfficePrefix(currentSite))
                {
                    Type entityType = GetEntityTypeByBarcodeHashEntityPrefix(entityPrefix);

                    if (entityType != null)
                    {
                        int entityId = -1;
                        // Leading zeros are removed, so "000000042" becomes "42". An ID of all
                        // zeros becomes an empty string, which TryParse rejects, so null is
                        // returned.
                        while (id.StartsWith("0"))
                        {
                            id = id.Substring(1);
                        }

                        // Non-numeric ID characters make TryParse fail and return null. On
                        // success, the ID and the type taken from the kind letter go to GetEntity.
                        if (int.TryParse(id, out entityId))
                        {
                            barcodeEntity = GetEntity(entityType, new EntityID(entityId));
                        }
                    }
                }
            }

            return barcodeEntity;
        }

        public EntityWorkflowBase GetEntityByNumber(string number)
        {
            // Null throws. Any text that fails the steps below gives null instead.
            if (number == null)
                throw new ArgumentNullException("number");

            string prefix = null;
            // A leading "(...)" part is kept aside, so the type prefix can be read from what
            // follows it. Without a closing parenthesis the number is rejected.
            if (number.StartsWith("("))
            {
                if(number.IndexOf(")")==-1)
                    return null;

                // The text starts with "(", so IndexOf("(") is 0 and the length IndexOf(")") + 1
                // takes everything up to and including the first ")". For "(AB)П-15" the part is
                // "(AB)".
                prefix = number.Substring(number.IndexOf("("), number.IndexOf(")") + 1);

                if(prefix==null || prefix.Trim().Length==0)
                    return null;

                // Replace removes every occurrence of the bracketed part, leaving "П-15" in the
                // example.
                number = number.Replace(prefix, "");
            }

            Type entityType = null;
            // The first matching prefix picks the type. Each prefix ends with '-', so a longer
            // prefix such as "ПП-" is never caught by a shorter one like "П-": "ПП-15" does not
            // start with "П-". Some prefixes lead to the same type.
            if (number.StartsWith("П-"))
                entityType = typeof(Sale);
            else if (number.StartsWith("В-"))
                entityType = typeof(SaleReturn);
            else if (number.StartsWith("С-"))
                entityType = typeof(Supply);
            else if (number.StartsWith("ВС-"))
                entityType = typeof(SupplyReturn);
            else if (number.StartsWith("ИС-"))
                entityType = typeof(SupplyChange);
            else if (number.StartsWith("Р-"))
                entityType = typeof(WarehouseReserve);
            else if (number.StartsWith("Д-"))
                entityType = typeof(Payment);
            else if (number.StartsWith("О-"))
                entityType = typeof(Obligation);
            else if (number.StartsWith("ПП-"))
                entityType = typeof(BankPayment);
            else if (number.StartsWith("ЗД-"))
                entityType = typeof(PaymentRequest);
            else if (number.StartsWith("Т-"))
                entityType = typeof(Transport);
            else if (number.StartsWith("Ч-"))
                entityType = typeof(Invoice);
            else if (number.StartsWith("Н-"))
                entityType = typeof(WayBill);
            else if (number.StartsWith("А-"))
                entityType = typeof(ExpenseBill);
            else if (number.StartsWith("РП-"))
                entityType = typeof(RetailSale);
            else if (number.StartsWith("РВ-"))
                entityType = typeof(RetailSaleReturn);
            else if (number.StartsWith("РС-"))
                entityType = typeof(RetailSaleReturn);
            else if (number.StartsWith("З-"))
                entityType = typeof(DeliveryRequest);
            else if (number.StartsWith("Г-"))
                entityType = typeof(Delivery);
            else if (number.StartsWith("ЗТ-"))
                entityType = typeof(ProductOrder);
            else if (number.StartsWith("ИП-"))
                entityType = typeof(ProductOrderSupplierChange);
            else if (number.StartsWith("ИК-"))
                entityType = typeof(ProductOrderClientChange);
            else if (number.StartsWith("ОС-"))
                entityType = typeof(ProductOrderSupplyMarker);
            else if (number.StartsWith("ВЧ-"))
                entityType = typeof(ProductOrderSupplyMarker);
            else if (number.StartsWith("КС-"))
                entityType = typeof(WarehouseQuantityCorrection);
            else if (number.StartsWith("ЗН-"))
                entityType = typeof(Assignment);
            else if (number.StartsWith("ИБ-"))
                entityType = typeof(BalanceChange);
            else if (number.StartsWith("ЗЧ-"))
                entityType = typeof(Task);
            else if (number.StartsWith("ПЕ-"))
                entityType = typeof(Conversation);
            else if (number.StartsWith("Б-"))
                entityType = typeof(Bonus);
            else if (number.StartsWith("СМ-"))
                entityType = typeof(Team);
            else if (number.StartsWith("ПТ-"))
                entityType = typeof(WayBillIn);

            // A number with no known prefix returns null before any query is run.
            if(entityType==null)
                return null;

            // The bracketed part is put back, so the query compares against the full stored
            // number, for example "(AB)П-15", and not the stripped form.
            if(prefix!=null)
                number = prefix + number;

            Condition condition = new Condition(
                Expression.Equal(Expression.Property("Number"), Expression.Constant(number)));
            // Lists the chosen type with the filter Number equal to the full number.
            EntityCollection entityCollection = (EntityCollection)List(entityType, "Condition", condition);
            // A result is returned only when exactly one record has this number. Zero or several
            // matches return null, as does a match that is not an EntityWorkflowBase.
            if (entityCollection.Count == 1)
            {
                EntityWorkflowBase entity = entityCollection[0] as EntityWorkflowBase;
                return entity == null ? null : entity;
            }
            else
                return null;
        }

        #endregion

        public AgentCollection ListAgents()
        {
            // Lists every Agent without a filter.
            return (AgentCollection)List(typeof(Agent));
        }


        public ProductOrderSupplierStatusCollection ListSupplierStatuses()
        {
            return (ProductOrderSupplierStatusCollection)List(typeof(ProductOrderSupplierStatus));
        }

        public PaymentTypeCollection ListPaymentTypes()
        {
            return (PaymentTypeCollection)List(typeof(PaymentType));
        }

        public PaymentCategoryCollection ListPaymentCategory()
        {
            return (PaymentCategoryCollection)List(typeof(PaymentCategory));
        }

        public AgentCollection ListAgents(AgentType agentType)
        {
            // Filters agents whose AgentType equals the given value.
            Expression expression = Expression.Equal(Expression.Property("AgentType"), Expression.Constant(agentType));
            return (AgentCollection)List(typeof(Agent), "Condition", new Condition(expression));
        }

        /// <summary>
        /// Метод получения списка активных предприятий.
        /// </summary>
        /// <returns>Список активных предприятий.</returns>
        public EnterpriseCollection ListEnterprises()
        {
            // The parameterless form returns only enabled enterprises, the ones with IsDisabled
            // false.
            return ListEnterprises(false);
        }

        public EnterpriseCollection ListEnterprises(bool showAll)
        {
            if (showAll)
            {
                // The full list is stored in _enterprisesAll on the first call and returned as the
                // same collection object on later calls, so this method does not reload it. Every
                // caller shares that instance.
                if (_enterprisesAll != null)
                    return _enterprisesAll;

                _enterprisesAll = (EnterpriseCollection)List(typeof(Enterprise));
                return _enterprisesAll;
            }
            else
            {
                // The enabled-only list has its own cache, _enterprisesEnabled, so the two
                // variants never overwrite each other. Like the full list, it is built once and
                // then shared.
                if (_enterprisesEnabled != null)
                    return _enterprisesEnabled;

                // Enabled means IsDisabled == false.
                Expression exp = Expression.Equal(Expression.Property("IsDisabled"), Expression.Constant(false));
                _enterprisesEnabled = (EnterpriseCollection)List(typeof(Enterprise), "Condition", new Condition(exp));
                return _enterprisesEnabled;
            }
        }

        public EnterpriseCollection ListEnterprises(bool showAll, Agent agent)
        {
            // This overload is not cached, because its result depends on the agent. It queries
            // every time with Agent equal to the given agent.
            Expression exp = Expression.Equal(Expression.Property("Agent"), Expression.Constant(agent));
            if (!showAll)
            {
                // Without showAll, the agent filter is ANDed with IsDisabled == false, which
                // matches the enabled-only rule of the cached overload.
                exp = Expression.And(exp, Expression.Equal(Expression.Property("IsDisabled"), Expression.Constant(false)));
            }
            
            return (EnterpriseCollection)List(typeof(Enterprise), "Condition", new Condition(exp));
        }
    }
}
