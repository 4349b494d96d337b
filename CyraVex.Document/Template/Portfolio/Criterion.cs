using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace CyraVex.Document.Template.Portfolio
{
	/// <summary>
	/// Defines a criterion. Holds an <see cref="Weight"/> compared to other <see cref="Criterion"/> of the project.
	/// </summary>
	/// <seealso cref="Weight"/>
	public class Criterion : PortfolioElement
	{
		#region Constants

		internal const string XML_NAME = "Criterion";

		private const string XML_ELEM_CRITERIA = "Criteria";
		private const string XML_ELEM_WEIGHTS = "Weights";

		private const string XML_ATTR_ID = "Id";
		private const string XML_ATTR_TEXT = "Text";
		private const string XML_ATTR_DESCRIPTION = "Description";
		private const string XML_ATTR_CLASS = "Class";
		private const string XML_ATTR_TYPE = "Type";
		private const string XML_ATTR_FORMULA = "Formula";
		private const string XML_ATTR_INITSTATE = "InitState";

		private const string XML_ATTR_MIN = "Min";
		private const string XML_ATTR_MAX = "Max";
		private const string XML_ATTR_REFID = "RefCriterionId";

		/// <summary>
		/// Default value for <see cref="Type"/>, <c>Quality</c>.
		/// </summary>
		protected const CriterionType DEFAULT_TYPE = CriterionType.Quality;

		/// <summary>
		/// Default value for <see cref="Class"/>, <c>Discrete</c>.
		/// </summary>
		protected const CriterionClass DEFAULT_CLASS = CriterionClass.Discrete;

		/// <summary>
		/// Default minimum alternative value
		/// </summary>
		protected const double DEFAULT_MINIMUM = double.NegativeInfinity;

		/// <summary>
		/// Default maximum alternative value
		/// </summary>
		protected const double DEFAULT_MAXIMUM = double.PositiveInfinity;

		#endregion


		#region Enums

		/// <summary>
		/// Defines the criterion class (discrete or continuous)
		/// </summary>
		public enum CriterionClass
		{
			/// <summary>
			/// Criterion has discrete alternatives
			/// </summary>
			Discrete,

			/// <summary>
			/// Criterion has a continuous alternative scale
			/// </summary>
			Continuous
		};

		/// <summary>
		/// Defines the criterion type (quality or quantity)
		/// </summary>
		public enum CriterionType
		{
			/// <summary>
			/// Criterion type is quality
			/// </summary>
			Quality,

			/// <summary>
			/// Criterion type is quantity
			/// </summary>
			Quantity
		};

		/// <summary>
		/// Defines the initial state of the criterion in the default tree view
		/// </summary>
		public enum CtiterionInitialState
		{
			/// <summary>
			/// Item inherits its state from parent
			/// </summary>
			Inherited,

			/// <summary>
			/// Item is initially expanded
			/// </summary>
			Expanded,

			/// <summary>
			/// Item is initially collapsed
			/// </summary>
			Collapsed
		}

		#endregion


		#region Collections

		/// <summary>
		/// Defines a <see cref="Criterion"/> collection
		/// </summary>
		public abstract class CriterionCollection : KeyedCollection<string, Criterion>
		{
			/// <summary>
			/// Notifies when remove item called
			/// </summary>
			/// <param name="criterionToDelete">The <see cref="Criterion"/> to delete.</param>
			protected abstract void OnRemoveItem(Criterion criterionToDelete);

			/// <summary>
			/// Extracts the key from item
			/// </summary>
			/// <param name="item">The item to </param>
			/// <returns></returns>
			protected override string GetKeyForItem(Criterion item)
			{
				// The Id is the key, so two criteria with the same Id cannot be in one collection.
				// Changing Id after adding does not update the key lookup.
				return item.id;
			}

			/// <summary>
			/// Removes the item at the specified index
			/// </summary>
			/// <param name="index">The specified index</param>
			protected override void RemoveItem(int index)
			{
				// The flag suppresses the removal notification during a reorder, so a move within
				// the list does not count as a delete.
				if (!stopNotifyRemoveItem) {
					OnRemoveItem(this[index]);
				}
				base.RemoveItem(index);
			}

			private bool stopNotifyRemoveItem;

			/// <summary>
			/// Reorder a criterion
			/// </summary>
			/// <param name="currentIndex">The current inde</param>
			/// <param name="newIndex">The new index</param>
			public virtual void ReorderCriterion(int currentIndex, int newIndex)
			{
				// The finally always resets the flag, even if Insert throws on a bad newIndex. In
				// that case the item stays removed.
				try {
					Criterion item = Items[currentIndex];
					stopNotifyRemoveItem = true;
					// Insert uses an index computed after the removal. For example, in a list of
					// five, moving index 1 to 3 ends with the item at position 3 of the final
					// list.
					RemoveAt(currentIndex);
					Insert(newIndex, item);
				} finally {
					stopNotifyRemoveItem = false;
				}
			}
		}

		/// <summary>
		/// Defines the a child <see cref="Criterion"/> collection.
		/// </summary>
		public class ChildCriterionCollection : CriterionCollection
		{
			/// <summary>
			/// The parent <see cref="Criterion"/>
			/// </summary>
			protected Criterion parent;

			/// <summary>
			/// Initializes a new instance of the <see cref="ChildCriterionCollection"/> class
			/// </summary>
			/// <param name="parent">The parent criterion</param>
			public ChildCriterionCollection(Criterion parent)
			{
				this.parent = parent;
			}

			/// <summary>
			/// Notifies when remove item called
			/// </summary>
			/// <param name="criterionToDelete">The <see cref="Criterion"/> to delete.</param>
			protected override void OnRemoveItem(Criterion criterionToDelete)
			{ }
		}

		/// <summary>
		/// Defines the <see cref="Model"/> <see cref="Criterion"/> collection
		/// </summary>
		public class ProjectCriterionCollection : CriterionCollection
		{
			/// <summary>
			/// The parent <see cref="PortfolioProject"/>
			/// </summary>
			protected PortfolioProject parent;

			/// <summary>
			/// Initializes a new instance of the <see cref="ProjectCriterionCollection"/> class
			/// </summary>
			/// <param name="parent">The parent project</param>
			public ProjectCriterionCollection(PortfolioProject parent)
			{
				this.parent = parent;
			}

			/// <summary>
			/// Notifies when remove item called
			/// </summary>
			/// <param name="criterionToDelete">The <see cref="Criterion"/> to delete.</param>
			protected override void OnRemoveItem(Criterion criterionToDelete)
			{
				// Removing a criterion from the project also drops it from every model's
				// dimensions, and refreshes each model that had it.
				foreach (Model item in parent.Models) {
					if (item.Dimensions.Contains(criterionToDelete)) {
						item.Dimensions.Remove(criterionToDelete);
						item.RefreshStrategicFields();
					}
				}
			}
		}

		#endregion


		#region Members owning properties

		[System.CLSCompliant(false)]
		protected string id;

		[System.CLSCompliant(false)]
		protected string name;

		[System.CLSCompliant(false)]
		protected string description;

		[System.CLSCompliant(false)]
		protected CtiterionInitialState initialState;

		[System.CLSCompliant(false)]
		protected CriterionType theType;

		[System.CLSCompliant(false)]
		protected CriterionClass theClass;

		[System.CLSCompliant(false)]
		protected Criterion parentCriterion;

		[System.CLSCompliant(false)]
		protected PortfolioProject parentProject;

		[System.CLSCompliant(false)]
		protected CriterionCollection criteria;

		[System.CLSCompliant(false)]
		protected Weight.WeightCollection weights;

		[System.CLSCompliant(false)]
		protected PortfolioVariableDescriptor variable;

		[System.CLSCompliant(false)]
		protected string formula;

		[System.CLSCompliant(false)]
		protected DefaultWeight defaultWeight;

		[System.CLSCompliant(false)]
		protected string refCriterionId;

		#endregion


		#region Project Owned Properties

		/// <summary>
		/// Gets or sets the uniquid id of the <see cref="Criterion"/>
		/// </summary>
		public virtual string Id
		{
			get { return id; }
			set { id = value; }
		}

		#endregion


		#region Properties

		/// <summary>
		/// Gets or sets the <see cref="Criterion"/> name.
		/// </summary>
		public virtual string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="Criterion"/> description
		/// </summary>
		/// <remarks>Attempting to set the <see cref="Description"/> value with a null or empty string to reset the description.</remarks>
		public virtual string Description
		{
			get { return description; }
			set
			{
				if (description != value) {
					description = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the initial state of the criterion in the default tree view
		/// </summary>
		public virtual CtiterionInitialState InitialState
		{
			get { return initialState; }
			set { initialState = value; }
		}

		private void SetChildrenClass(CriterionClass newClass)
		{
			foreach (Criterion item in criteria) {
				// The assignment sets the child's class before recursing, so the whole subtree
				// gets newClass.
				item.SetChildrenClass(item.theClass = newClass);
			}
		}

		/// <summary>
		/// Gets or sets the type of alternative.
		/// </summary>
		/// <remarks><see cref="Criterion"/> type is the same than its top parent's one.</remarks>
		public virtual CriterionType TheType
		{
			get
			{
				Criterion rootParent = this;
				// The type is always taken from the root of the tree, so setting it on a child
				// changes the stored field but not the value read.
				while (rootParent.parentCriterion != null) {
					rootParent = rootParent.parentCriterion;
				}
				return rootParent.theType;
			}
			set
			{
				theType = value;
				// Making a root a Quantity criterion forces the whole subtree to Discrete.
				if (parentCriterion == null && theType == CriterionType.Quantity) {
					SetChildrenClass(CriterionClass.Discrete);
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of alternative criterion
		/// </summary>
		/// <remarks><see cref="Criterion"/> type is the same than its top parent's one.</remarks>
		public virtual CriterionClass TheClass
		{
			get
			{
				// Any type other than Quality always reports Discrete, whatever the stored class
				// is.
				if (TheType != CriterionType.Quality)
					return CriterionClass.Discrete;
				return theClass;
			}
			set
			{
				theClass = value;
			}
		}

		/// <summary>
		/// Gets the parent criterion (can be null if at root of criterion tree)
		/// </summary>
		public virtual Criterion ParentCriterion
		{
			get { return parentCriterion; }
		}

		/// <summary>
		/// Gets the parent project
		/// </summary>
		public virtual PortfolioProject ParentProject
		{
			get { return parentProject; }
		}

		/// <summary>
		/// Gets the collection of all child criteria
		/// </summary>
		/// <seealso cref="ChildCriterionCollection"/>
		public virtual CriterionCollection Criteria
		{
			get { return criteria; }
		}

		/// <summary>
		/// Gets the collection of <see cref="Weight"/> evaluated for this criterion inside its project
		/// </summary>
		public virtual Weight.WeightCollection Weights
		{
			get { return weights; }
		}

		/// <summary>
		/// Gets or sets the variable descriptor
		/// </summary>
		public virtual PortfolioVariableDescriptor Variable
		{
			get { return variable; }
			set { variable = value; }
		}

		/// <summary>
		/// Gets or sets the formula for descriptor value evaluation
		/// </summary>
		public virtual string Formula
		{
			get { return formula; }
			set { formula = value; }
		}

		/// <summary>
		/// Gets or sets the default weight
		/// </summary>
		public virtual DefaultWeight DefaultWeight
		{
			get { return defaultWeight; }
			set { defaultWeight = value; }
		}

		/// <summary>
		/// Gets or sets the id of the criterion this criterion refers to
		/// </summary>
		public virtual string RefCriterionId
		{
			get { return refCriterionId; }
			set { refCriterionId = value; }
		}

		#endregion


		#region To String

		/// <summary>
		/// Creates a string representation of this criterion
		/// </summary>
		/// <returns>The criterion name</returns>
		public override string ToString()
		{
			return name;
		}

		#endregion


		#region Constructors

		void AddSelfToParent()
		{
			if (parentCriterion != null) {
				// The Contains check stops double insertion, because the XML path calls this again
				// from ReadAttributes.
				if (!parentCriterion.criteria.Contains(this)) {
					parentCriterion.criteria.Add(this);
				}
			} else if (parentProject != null) {
				if (!parentProject.Criteria.Contains(this)) {
					parentProject.Criteria.Add(this);
				}
			}
		}

		/// <summary>
		/// Initializes a new <see cref="Criterion"/> from its name
		/// </summary>
		/// <param name="project">The parent project</param>
		/// <param name="parent">The parent criterion. Can be null for root criterion</param>
		/// <param name="name">The criterion name</param>
		/// <param name="typeValue">The <see cref="Type"/> value</param>
		/// <param name="classValue">The <see cref="Class"/> value</param>
		public Criterion(PortfolioProject project, Criterion parent, string name, CriterionType typeValue, CriterionClass classValue)
		{
			if (project == null) {
				throw new ArgumentNullException("project", "Parent project cannot be null.");
			}

			this.parentProject = project;
			this.parentCriterion = parent;
			// The Id comes from the project before the criterion is added, because the collection
			// key is the Id.
			this.id = this.parentProject.CreateNewCriterionId();
			this.name = name;
			this.theType = typeValue;
			this.theClass = classValue;
			this.criteria = new ChildCriterionCollection(this);
			this.weights = new Weight.WeightCollection();
			this.variable = this.parentProject.CreateVariableDescriptor();
			this.defaultWeight = this.parentProject.CreateDefaultWeight(this);

			// Adding to the parent comes last so the criterion is keyed with its final Id.
			AddSelfToParent();
		}

		/// <summary>
		/// Initializes a new <see cref="Criterion"/> from its name
		/// </summary>
		/// <param name="project">The parent project</param>
		/// <param name="parent">The parent criterion. Can be null for root criterion</param>
		/// <param name="name">The criterion name</param>
		public Criterion(PortfolioProject project, Criterion parent, string name)
			: this(project, parent, name, CriterionType.Quality, CriterionClass.Discrete)
		{

		}

		/// <summary>
		/// Initializes a new <see cref="Criterion"/> from an Xml definition
		/// </summary>
		/// <param name="project">The parent project</param>
		/// <param name="parent">The parent criterion. Can be null for root criterion</param>
		/// <param name="reader">The <see cref="XmlReader"/> positionned on the <c>&lt;Criterion></c> tag</param>
		public Criterion(PortfolioProject project, Criterion parent, XmlReader reader)
		{
			if (project == null) {
				throw new ArgumentNullException("project", "Parent project cannot be null.");
			}

			this.parentProject = project;
			this.parentCriterion = parent;
			// Collections and helpers are created before ReadXml, because the read fills them. The
			// Id is set only from XML here.
			this.criteria = new ChildCriterionCollection(this);
			this.weights = new Weight.WeightCollection();
			this.variable = this.parentProject.CreateVariableDescriptor();
			this.defaultWeight = this.parentProject.CreateDefaultWeight(this);
			base.ReadXml(reader);
		}

		#endregion


		#region Copy and clone method

		/// <summary>
		/// Changes this criteria and sub criteria Ids
		/// </summary>
		/// <param name="reservedIds">The reserved Ids list</param>
		protected void ChangeCriteriaIds(List<string> reservedIds)
		{
			// Ids are made unique against the reserved list, which grows in depth-first order.
			// Parents therefore claim their Id before their children.
			id = Utils.GetUniqueText(id, reservedIds);
			reservedIds.Add(id);
			foreach (Criterion item in criteria) {
				item.ChangeCriteriaIds(reservedIds);
			}
		}

		/// <summary>
		/// Changes the parent project
		/// </summary>
		/// <param name="newParent">The new parent project</param>
		protected void ChangeParentProject(PortfolioProject newParent)
		{
			parentProject = newParent;
			// Only a valid variable is moved to the new project.
			if (variable != null && variable.IsValid) {
				variable.ParentProject = newParent;
			}
			foreach (Criterion childCriterion in criteria) {
				childCriterion.ChangeParentProject(newParent);
			}
		}

		public IEnumerable<string> GetIds()
		{
			// The walk is depth-first and includes this criterion's own Id first.
			yield return this.id;
			foreach (Criterion crit in this.criteria) {
				foreach (var id in crit.GetIds()) {
					yield return id;
				}
			}
		}

		public IEnumerable<string> GetVariableGroups()
		{
			if (this.variable != null && this.variable.IsValid) {
				yield return this.variable.Id;
			}
			foreach (Criterion crit in this.criteria) {
				foreach (string group in crit.GetVariableGroups()) {
					yield return group;
				}
			}
		}

		#endregion


		#region Xml Serialization methods

		/// <summary>
		/// Called by the <see cref="PortfolioElement"/> writer method
		/// </summary>
		protected override string XmlElementName
		{
			get { return XML_NAME; }
		}

		/// <summary>
		/// Writes the serialized attributes
		/// </summary>
		/// <param name="writer">The Xml writer.</param>
		protected override void WriteAttributes(XmlWriter writer)
		{
			// The "Id" attribute
			if (!string.IsNullOrEmpty(id)) {
				writer.WriteAttributeString(XML_ATTR_ID, id);					// see ReadAttributes
			}

			// Reads the property rather than the field, so an override of RefCriterionId decides
			// what is saved.
			if (!string.IsNullOrEmpty(RefCriterionId)) {
				writer.WriteAttributeString(XML_ATTR_REFID, RefCriterionId);    // see ReadAttributes
			}

			// The "Text" attribute
			if (!string.IsNullOrEmpty(name)) {
				writer.WriteAttributeString(XML_ATTR_TEXT, name);				// see ReadAttributes
			}

			if (!string.IsNullOrEmpty(description)) {
				writer.WriteAttributeString(XML_ATTR_DESCRIPTION, description);
			}

			// The "Type" attribute
			if (theType != DEFAULT_TYPE) {
				writer.WriteAttributeString(XML_ATTR_TYPE, theType.ToString());	// see ReadAttributes
			}

			if (theClass != DEFAULT_CLASS) {
				writer.WriteAttributeString(XML_ATTR_CLASS, theClass.ToString());// see ReadAttributes
			}

			if (!string.IsNullOrEmpty(formula)) {
				writer.WriteAttributeString(XML_ATTR_FORMULA, formula);			// see ReadAttributes
			}

			if (initialState != CtiterionInitialState.Inherited) {
				writer.WriteAttributeString(XML_ATTR_INITSTATE, initialState.ToString()); // see ReadAttributes
			}
		}

		/// <summary>
		/// Writes the serialized elements
		/// </summary>
		/// <param name="writer">The Xml writer.</param>
		protected override void WriteElements(XmlWriter writer)
		{
			// Default weight (optionnal)
			if (!defaultWeight.IsEmpty) {
				defaultWeight.WriteXml(writer);
			}

			// sub elements
			if (criteria.Count > 0) {
				writer.WriteStartElement(XML_ELEM_CRITERIA);
				foreach (Criterion item in criteria) {
					item.WriteXml(writer);
				}
				writer.WriteFullEndElement();
			}

			// The 'Variable' node (optional)
			if (variable.IsValid) {
				variable.WriteXml(writer);
			}

			// The weight element
			if (weights.Count > 0) {
				foreach (Weight item in weights) {
					item.WriteXml(writer);
				}
			}
		}

		/// <summary>
		/// Reads the serialized attributes
		/// </summary>
		/// <param name="reader">The Xml reader.</param>
		protected override void ReadAttributes(XmlReader reader)
		{
			id = reader.GetAttribute(XML_ATTR_ID);
			refCriterionId = reader.GetAttribute(XML_ATTR_REFID);
			name = reader.GetAttribute(XML_ATTR_TEXT);
			description = reader.GetAttribute(XML_ATTR_DESCRIPTION);
			theType = Utils.TryParseEnum(reader.GetAttribute(XML_ATTR_TYPE), CriterionType.Quality);
			theClass = Utils.TryParseEnum(reader.GetAttribute(XML_ATTR_CLASS), CriterionClass.Discrete);
			Formula = reader.GetAttribute(XML_ATTR_FORMULA);
			initialState = Utils.TryParseEnum(reader.GetAttribute(XML_ATTR_INITSTATE), CtiterionInitialState.Inherited);
			// The criterion joins its parent only after its Id is read, so the keyed collection
			// indexes it by the stored Id.
			AddSelfToParent();
		}

		/// <summary>
		/// Reads the serialized elements
		/// </summary>
		/// <param name="reader">The Xml reader.</param>
		protected override void ReadElements(XmlReader reader)
		{
			// The loop stops at the first Criterion end tag. Nested criteria consume their own end
			// tags inside LoadSubCriteria, so this tag is this criterion's own.
			while (reader.Read()) {
				if (reader.NodeType == XmlNodeType.Element) {
					switch (reader.Name) {
						case XML_ELEM_CRITERIA:
							LoadSubCriteria(reader);
							break;
						case "DefaultWeight":
							defaultWeight.ReadXml(reader);
							break;
						case "Variable":
							variable.ReadXml(reader);
							break;
						case "Weight":
							// The weight is created through the project, which presumably adds it
							// to this criterion. The local collection is only ensured to exist.
							if (weights == null) {
								weights = new Weight.WeightCollection();
							}
							parentProject.CreateWeight(this, reader);
							break;
					}
				} else if (reader.NodeType == XmlNodeType.EndElement) {
					if (reader.Name == XmlElementName) {
						break;
					}
				}
			}
		}

		private void LoadSubCriteria(XmlReader reader)
		{
			while (reader.Read()) {
				if (reader.NodeType == XmlNodeType.Element && reader.Name == XmlElementName) {
					// Each child reads itself to its own end tag, so the loop then continues at
					// the next sibling.
					parentProject.CreateCriterion(parentProject, this, reader);
				} else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == XML_ELEM_CRITERIA) {
					break;
				}
			}
		}
		#endregion


		#region Computing Methods and Services

		/// <summary>
		/// Gets the total weight of this criterion
		/// </summary>
		/// <param name="parameter"><see cref="Parameter">Design</see> for which to get weight</param>
		/// <returns>The total weight of this criterion</returns>
		/// <remarks>Sums the all criteria weight of its <see cref="ParentCriterion"/>.
		/// For a root (top) criterion, returns its weight.</remarks>
		public double GetTotalWeight(string parameter)
		{
			double result = 0;
			Criterion parentUse = parentCriterion;

			// A child returns the sum over all its siblings, itself included. For example,
			// siblings weighing 2, 3 and 5 give 10. A root returns only its own weight.
			if (parentUse != null) {
				foreach (Criterion item in parentUse.criteria) {
					result += item.GetWeight(parameter).Value;
				}
			} else {
				result = GetWeight(parameter).Value;
			}

			return result;
		}

		/// <summary>
		/// Gets the <see cref="Weight"/> object associated to this criterion, if exists.
		/// </summary>
		/// <param name="parameter">The design for which to get weight</param>
		/// <returns>The parent criterion weight if exists, or the <see cref="DefaultWeight"/> value.</returns>
		public Weight GetWeight(string parameter)
		{
			// A null or empty parameter, a missing entry or a UseDefault entry all fall back to
			// the default weight.
			if (!string.IsNullOrEmpty(parameter) && weights.Contains(parameter)) {
				Weight item = weights[parameter];
				if (!item.UseDefault) {
					return item;
				}
			}

			return defaultWeight;
		}

		internal int ComputeComplexity()
		{
			// Counts all descendants, not this criterion. For example, 2 children with 3
			// grandchildren each give 2 + 6 = 8.
			int result = criteria.Count;
			foreach (Criterion item in criteria) {
				result += item.ComputeComplexity();
			}
			return result;
		}

		/// <summary>
		/// Gets the complexity of this criterion
		/// </summary>
		/// <param name="direct">Returns the direct complexity</param>
		/// <param name="total">Returns the total complexity</param>
		public void GetCompexity(ref int direct, ref int total)
		{
			direct = criteria.Count;
			total = ComputeComplexity();
		}

		/// <summary>
		/// Checks wether this criterion is in a direct or distant parent of <c>parentCriterion</c>
		/// </summary>
		/// <param name="parentCriterion">The parent criterion to test</param>
		/// <returns><c>true</c> if this criterion belong to the criterion tree owned by the specified parent.</returns>
		public bool IsChildOf(Criterion parentCriterion)
		{
			// Returns true when the given criterion is a direct parent, or when this criterion's
			// parent is found anywhere in that criterion's subtree.
			if (this.parentCriterion == parentCriterion) {
				return true;
			}

			foreach (Criterion child in parentCriterion.criteria) {
				if (IsChildOf(child)) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Moves specified <see cref="Criterion"/> into a given target criterion.
		/// </summary>
		/// <param name="criteriaToMove">The list of <see cref="Criterion"/> to move.</param>
		/// <param name="targetCriterion">The destination criterion</param>
		/// <remarks>If the specified <see cref="Criterion">Criteria</see> is <c>null</c> returns <c>false</c></remarks>
		public static bool MoveCriteria(List<Criterion> criteriaToMove, Criterion targetCriterion)
		{
			bool result = false;
			if (criteriaToMove != null && targetCriterion != null) {
				for (int i = 0; i < criteriaToMove.Count; i++) {
					Criterion currentCriterion = criteriaToMove[i];
					// A criterion is never moved into itself or into its own subtree, since that
					// would form a cycle.
					if (currentCriterion != null && currentCriterion != targetCriterion && !targetCriterion.IsChildOf(currentCriterion)) {
						if (currentCriterion.parentCriterion != null) {
							currentCriterion.parentCriterion.Criteria.Remove(currentCriterion);
						} else {
							currentCriterion.parentProject.Criteria.Remove(currentCriterion);
						}
						if (targetCriterion.criteria.Contains(currentCriterion)) {
							targetCriterion.criteria.Remove(currentCriterion);
						}
						// The position is the index in the source list, so the moved items keep
						// their selection order at the front of the target.
						targetCriterion.criteria.Insert(i, currentCriterion);
						currentCriterion.parentCriterion = targetCriterion;
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Moves specified <see cref="Criterion"/> before a given target criterion.
		/// </summary>
		/// <param name="criteriaToMove">The list of <see cref="Criterion"/> to move.</param>
		/// <param name="targetCriterion">The destination criterion</param>
		/// <remarks>If the specified <see cref="Criterion">Criteria</see> is <c>null</c> returns <c>false</c></remarks>
		public static bool MoveCriteriaBefore(List<Criterion> criteriaToMove, Criterion targetCriterion)
		{
			bool result = false;
			// The target must have a parent criterion, so root criteria cannot be used as a before
			// or after anchor.
			if (criteriaToMove != null && targetCriterion != null && targetCriterion.parentCriterion != null) {
				for (int i = 0; i < criteriaToMove.Count; i++) {
					Criterion currentCriterion = criteriaToMove[i];
					if (currentCriterion != null && currentCriterion != targetCriterion && !targetCriterion.IsChildOf(currentCriterion)) {
						if (currentCriterion.parentCriterion != null) {
							currentCriterion.parentCriterion.Criteria.Remove(currentCriterion);
						} else {
							currentCriterion.parentProject.Criteria.Remove(currentCriterion);
						}
						if (targetCriterion.parentCriterion.criteria.Contains(currentCriterion)) {
							targetCriterion.parentCriterion.criteria.Remove(currentCriterion);
						}
						// The index is looked up after the removal, so a move within the same
						// parent lands directly in front of the target.
						int index = targetCriterion.parentCriterion.criteria.IndexOf(targetCriterion);
						targetCriterion.parentCriterion.criteria.Insert(index, currentCriterion);
						currentCriterion.parentCriterion = targetCriterion.parentCriterion;
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Moves specified <see cref="Criterion"/> after a given target criterion.
		/// </summary>
		/// <param name="criteriaToMove">The list of <see cref="Criterion"/> to move.</param>
		/// <param name="targetCriterion">The destination criterion</param>
		/// <remarks>If the specified <see cref="Criterion">Criteria</see> is <c>null</c> returns <c>false</c></remarks>
		public static bool MoveCriteriaAfter(List<Criterion> criteriaToMove, Criterion targetCriterion)
		{
			bool result = false;
			if (criteriaToMove != null && targetCriterion != null && targetCriterion.parentCriterion != null) {
				// The loop runs in reverse so that each item inserted right after the target ends
				// up in the original order.
				for (int i = criteriaToMove.Count - 1; i >= 0; i--) {
					Criterion currentCriterion = criteriaToMove[i];
					if (currentCriterion != null && currentCriterion != targetCriterion && !targetCriterion.IsChildOf(currentCriterion)) {
						if (currentCriterion.parentCriterion != null) {
							currentCriterion.parentCriterion.Criteria.Remove(currentCriterion);
						} else {
							currentCriterion.parentProject.Criteria.Remove(currentCriterion);
						}
						if (targetCriterion.parentCriterion.criteria.Contains(currentCriterion)) {
							targetCriterion.parentCriterion.criteria.Remove(currentCriterion);
						}
						int index = targetCriterion.parentCriterion.criteria.IndexOf(targetCriterion);
						// IndexOf never returns Count, so this branch does not run. Insert at
						// index + 1 also handles the last position.
						if (index == targetCriterion.parentCriterion.criteria.Count) {
							targetCriterion.parentCriterion.criteria.Add(currentCriterion);
						} else {
							targetCriterion.parentCriterion.criteria.Insert(index + 1, currentCriterion);
						}
						currentCriterion.parentCriterion = targetCriterion.parentCriterion;
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Creates a list of used parameters which are not <see cref="Weight.UseDefault"/>
		/// </summary>
		/// <returns>The list of parameters</returns>
		internal List<string> CollectParameters()
		{
			List<string> result = new List<string>();
			// Only direct children are scanned. Each parameter appears once, in the order it is
			// first met.
			foreach (Criterion crit in criteria) {
				if (crit.weights.Count > 0) {
					foreach (Weight weight in crit.weights) {
						if (!weight.UseDefault && !result.Contains(weight.ParamObject)) {
							result.Add(weight.ParamObject);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Retrieves the criterion object within the default model, or null if not found
		/// </summary>
		/// <param name="criterionId">The id of the criterion to find</param>
		/// <returns>The criterion, or null if not found</returns>
		internal Criterion GetCriterion(string criterionId)
		{
			// A null or empty Id never matches, even a criterion whose Id is empty.
			if (string.IsNullOrEmpty(criterionId)) {
				return null;
			}

			// Try self
			if (this.id == criterionId) {
				return this;
			}

			foreach (Criterion item in this.criteria) {
				Criterion result = item.GetCriterion(criterionId);
				if (result != null) {
					return result;
				}
			}

			return null;
		}

		#endregion
	}
}
