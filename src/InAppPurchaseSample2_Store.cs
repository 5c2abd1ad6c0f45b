using System;
using UnityEngine;
using UnityEngine.PSM.Environment;
using UnityEngine.PSM.Services;
 
/* ------------------------------
    Sample for InAppPurchaseDialog
    In-App purchase product list display sample script
    Display product information on screen
    ------------------------------ */
public class InAppPurchaseSample2_Store : MonoBehaviour
{
    /// <summary>
    /// Static, so the busy flag and the shared dialog below survive a scene reload; Start clears it
    /// again so a reload never waits on a dialog left from the previous load.
    /// </summary>
    private static bool dialogIsBusy = false;
   
    // Selection state of product list
    private int selectedItem = 0;
   
    // Flow synchronization for the dialog
    private enum DialogSequence
    {
        Stop,
        Start,
        Ready,
        Action
    }
    /// <summary>
    /// Start fetches product then ticket info, Ready waits for a button, Action checks the result
    /// of a purchase, Stop ends the flow after an error.
    /// </summary>
    private DialogSequence dialogSequence;
 
    // Command for checking dialog operation
    private InAppPurchaseCommand actionCommand;
    /// <summary>
    /// Snapshot of the selected product taken before a command, so CheckActionResult can compare
    /// ticket state before and after it.
    /// </summary>
    private string actionLabel;
    private bool actionTicketIsOK;
    private int actionTicketCount;
 
    //--------
    // UnityGUI SKIN management
    // Default skin for the whole screen
    public GUISkin defaultSkin;
    // Skin for the product list
    public GUISkin selectionGridSkin;
   
    // Scroll position for displaying the product list
    private Vector2 scrollViewVector = Vector2.zero;
   
    // Message display at the time of error
    private string ERROR_MESSAGE_STORE = "Sorry. We cannot access the store now";
   
    // Flag indicating whether a message dialog is being displayed
    private bool doesMessageDialogOpen = false;
 
    // \brief Starting process
    void Start()
    {
        // Call wrapper processing
        if (dialog == null)
        {// True
            // Created only once per process because the field is static; later loads of this scene
            // reuse the same dialog and its product list.
            dialog = new InAppPurchaseDialog();
        }
 
        // Initialize synchronization
        dialogSequence = DialogSequence.Start;
        dialogIsBusy = false;
        selectedItem = 0;
    }
 
    /// <summary>
    /// Shared by every instance and every load of this scene; OnGUI reads ProductList from it
    /// without a null check, so Start must have run first.
    /// </summary>
    private static InAppPurchaseDialog dialog = null ;
 
    // \brief Processing per frame
    void Update()
    {
        // True only on the first frame after a running dialog finishes, so result checks run once
        // per dialog call, not every frame.
        bool actionDone = false;
        if (dialogIsBusy)
        {
            if (dialog.State == CommonDialogState.Running) // Determine if dialog is running
            {// True
                // While the store dialog is running nothing else advances; the sequence stays
                // where it was.
                return; // End flow
	        }
	        else
	        {// False
                dialogIsBusy = false;
                actionDone = true;
	        }
        }
 
        switch (dialogSequence)
        {
        case DialogSequence.Stop: // Stop processing
	        break;
            
	    case DialogSequence.Start: // Start dialog operation, check end of display
	        // Check for any errors
            if (actionDone && dialog.Result != CommonDialogResult.OK) // If dialog result is not OK
            {// True
                // Checked only when a dialog call just finished; on the first Start frame there is
                // no result to read yet.
                ShowMessageDialogWithTerminate(ERROR_MESSAGE_STORE);
                dialogSequence = DialogSequence.Stop; // Stop display flow
			    return; // End flow
            }
 
	        // Determine if product information can be displayed
	        if (dialog.IsProductInfoComplete == false) // If product information has not been obtained
	        {// True
                // Obtain product information
                dialog.GetProductInfo(null); // Get product information
                // Product info is fetched before ticket info; each call sets the busy flag so the
                // next step waits until this one finishes.
                dialogIsBusy = true;
	        } 
            else if (dialog.IsTicketInfoComplete == false)
	        {// True
                // Ticket information acquisition
                dialog.GetTicketInfo(); // Get ticket information
                dialogIsBusy = true;
            }
	        else
	        {// False
                // Check the action result (for detecting purchases and consumes from outside the dialog)
                this.CheckActionResult();
				
	            // Go to state where dialog can start
                dialogSequence = DialogSequence.Ready;
	        }
	        // After both infos are complete, a pending command is compared once and the flow rests
	        // in Ready.
	        break;
	        
        case DialogSequence.Ready: // Operation request waiting
	        // Do nothing
            break;

        case DialogSequence.Action:
            if (actionDone)
            {
                if (dialog.Result == CommonDialogResult.Error) // Determine if dialog result is error
                {// If error
	                ShowMessageDialogWithTerminate(ERROR_MESSAGE_STORE);
    	            return; // End flow
                }
                
                // If ticket info was invalidated by the purchase, return to Start to refetch it
                // before comparing; otherwise compare now.
                if (dialog.IsTicketInfoComplete == true)
                {
                    // Get information on action results
                    this.CheckActionResult();
                    // Go to state where dialog can start
                    dialogSequence = DialogSequence.Ready;
                }
                else
                {
                    dialogSequence = DialogSequence.Start;
                }	         
            }
	        break;
        }
    }
 
    // \brief OnGUI processing
    void OnGUI()
    {
        GUI.skin = defaultSkin;
      
        // Display purchase button only when price is displayed
        bool isDisplayedButton = false;
      
        // Example at 960x544: elements are 240x54, the group starts at x 120, y 490 and spans 720
        // wide, centring three buttons.
        Rect guiGroupRect = new Rect(); // GUILayout.GROUP rendering position area
        // GUI group rendering position area / button size
        int guiElementWidth = Screen.width / 4;
        int guiElementHeight = Screen.height / 10;
        // Area of GUILayout.GROUP (place three-fourths of screen width at horizonatal center)
        guiGroupRect = new Rect(guiElementWidth / 2,
                                    Screen.height - guiElementHeight,
                                    guiElementWidth * 3,
                                    guiElementHeight);
      
        // Product list display
        if ((dialog != null) && (dialog.ProductList.Count > 0))
        {
            int scrollPadding = Screen.height / 25;
            
            // Vertical and horizontal size of scroll view
            int scrollViewWidth = (int)(Screen.width * 0.9f);
            // The list fills the height between the top padding and the button row.
            int scrollViewHeight = (int)(Screen.height - scrollPadding - guiGroupRect.height);
            
            // Vertical size of one entry
            int labelHeight = 50;
            
            // Scroll area as seen from camera
            Rect scrollRect = new Rect((Screen.width - scrollViewWidth) / 2, scrollPadding, scrollViewWidth, scrollViewHeight);
            
            // Correct grid line height by line gap size
            scrollViewVector = GUI.BeginScrollView(scrollRect, scrollViewVector, new Rect(0, 0, scrollViewWidth, labelHeight*(dialog.ProductList.Count+1)));
            
            // Start Y-axis from label height + gap
            int paddingY = labelHeight + 30;
            // Column x positions, each entry adding the previous column's width; index 0 is the
            // row number. Example: 80, 120, 240, 640, 780, 840.
            int[] nextDisplayPosX = new int[]
            {
                paddingY,
                paddingY += 40, // Label
                paddingY += 120, // Name
                paddingY += 400, // Price
                paddingY += 140, // Ticket
                paddingY += 60, // Title
            };
            
            // Headers
            GUI.Label(new Rect(nextDisplayPosX[1], 0, scrollViewHeight, 120), "Label");
            GUI.Label(new Rect(nextDisplayPosX[2], 0, scrollViewHeight, 400), "Name");
            GUI.Label(new Rect(nextDisplayPosX[3], 0, scrollViewHeight, 160), "Price");
            GUI.Label(new Rect(nextDisplayPosX[4], 0, scrollViewHeight, 120), "Ticket");
            
            // Dummy selection buttons with empty text
            string[] strProductList = new string[dialog.ProductList.Count];
            
            // Use native skin for toggle buttons with invisible text
            GUI.skin = selectionGridSkin;
            // The grid's entries are empty strings; only the highlight marks the selected row,
            // which lines up with the labels because both use labelHeight per row.
            selectedItem = GUI.SelectionGrid(new Rect(0, labelHeight, labelHeight, dialog.ProductList.Count*labelHeight), selectedItem, strProductList, 1);
            GUI.skin = defaultSkin;
            
            // Display list contents
            for(int i=0; i<dialog.ProductList.Count; i++)
            {
                InAppPurchaseProduct product = dialog.ProductList[i];
                
                // Render ticket information for each product
                string label = product.Label;
                string namae = product.Name;
                string price = String.Empty;
                string ticket = String.Empty;
                InAppPurchaseTicketType ticketType = product.TicketType; // Ticket type
         
                // Until info arrives the cells show "-" so the columns stay aligned.
                if (dialog.IsProductInfoComplete)
                {
                    price = product.Price;
                }
                else
                {
                    price = "-";
                }
                      
                if (dialog.IsTicketInfoComplete)
                {
                    if (ticketType == InAppPurchaseTicketType.Durable)
                    {
                        ticket = (product.IsTicketValid) ? "YES" : "No";
                    }
                    else
                    {
                        // The count is converted to text and parsed back only to test it; a
                        // consumable with zero tickets shows 0.
                        ticket = product.ConsumableTicketCount.ToString();
						
                        // Consumables active only when number of tickets is one or more
                        if ((i == selectedItem) && (int.Parse(ticket) > 0))
                        {
                            isDisplayedButton = true;
                        }
                    }
                }
                else
                {
                    ticket = "-";
                }
                      
                // Display information
                GUI.Label(new Rect(nextDisplayPosX[0], labelHeight*(i+1), scrollViewHeight, 40), i.ToString()); // Render item row index 
                GUI.Label(new Rect(nextDisplayPosX[1], labelHeight*(i+1), scrollViewHeight, 120), label);
                GUI.Label(new Rect(nextDisplayPosX[2], labelHeight*(i+1), scrollViewHeight, 400), namae);
                GUI.Label(new Rect(nextDisplayPosX[3], labelHeight*(i+1), scrollViewHeight, 140), price);
                GUI.Label(new Rect(nextDisplayPosX[4], labelHeight*(i+1), scrollViewHeight, 60), ticket);
            }
            // Terminate grid process
            GUI.EndScrollView();
        }
      
        // Start GUILayout.GROUP set screen size to width x height and place on left and right
        GUI.BeginGroup(guiGroupRect);
      
        // Purchase button
        Rect guiBtnRect = new Rect(0, 0, guiElementWidth, guiElementHeight);
        {
            // For SampleDurable.pkg
            if((selectedItem >= 0) && (selectedItem < dialog.ProductList.Count)
               && (dialog.ProductList[selectedItem].TicketType == InAppPurchaseTicketType.Durable)
               && dialog.ProductList[selectedItem].IsTicketValid){
                // A valid durable ticket on the selected row marks the full version on every frame
                // it is shown and greys out the purchase button until GUI.enabled is reset below.
                GlobalParam.GetInstance().fullVersion = 128;
                GlobalParam.GetInstance().Save();
                GUI.enabled = false;
            }
            // The controller button fires even while GUI.enabled is false, since it is read from
            // Input and not from the GUI button.
            if (GUI.Button(guiBtnRect, "Purchase") || ClassTool.KeyDown(KeyCode.JoystickButton1)) // If you pressed the purchase button
            {
                // Ignored while a message dialog is open, so one result message is not stacked
                // with a new purchase.
                if (doesMessageDialogOpen == false)
                {
                    try {
                        // Get product ID
                        if (selectedItem < 0)
                        {// False
                            return;
                        }
                  
                        // Action check settings
                        CheckActionStart(InAppPurchaseCommand.Purchase);
                        // Selected purchase
                        dialog.Purchase(dialog.ProductList[selectedItem].Label);
                   
                        // Next frame is dialog operation check
                        dialogSequence = DialogSequence.Action;
                        // Busy is set after the call so Update waits for the purchase dialog
                        // before checking Action.
                        dialogIsBusy = true; // Indicate that it is busy
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                    }
                   
                }
            }
        }
        GUI.enabled = true;
      
        // Leaves the middle slot of the button row empty.
        guiBtnRect.x += guiElementWidth;
      
        GUI.enabled = true;
              
        // Return to boot screen
        guiBtnRect.x += guiElementWidth;
        if (GUI.Button(guiBtnRect, "Back") || ClassTool.KeyDown(KeyCode.JoystickButton0)) // If the end button is pressed
        {
            try {
                SoundManager.Instance.PlaySE(5);
                // The scene changes only after the half-second delay and half-second fade.
                CameraFade.StartAlphaFade( Color.black, false, 0.5f /*fadeTime*/, 0.5f /*delay*/, () =>	{
                    Application.LoadLevel("Titol");});
            }
           catch (Exception e)
           {
                Debug.Log(e);
           }
        }
      
        // End of GUI.GROUP
        GUI.EndGroup();
    }
 
    // \brief Set action check
    private void CheckActionStart(InAppPurchaseCommand command)
    {
        // Save action start information
        InAppPurchaseProduct product = dialog.ProductList[selectedItem];
        // Stored before the purchase starts; the product itself may be refreshed while the dialog
        // runs.
        this.actionCommand = command;
        this.actionLabel = product.Label;
        this.actionTicketIsOK = product.IsTicketValid;
        this.actionTicketCount = product.ConsumableTicketCount;
    }
 
    // \brief Action result check
    private void CheckActionResult()
    {
        InAppPurchaseCommand command = this.actionCommand;
        // Cleared before comparing so each command is reported at most once, even if Start later
        // calls this again.
        this.actionCommand = InAppPurchaseCommand.Unused;
        if (command == InAppPurchaseCommand.Unused)
        {// If this is the first time, do not compare
            return;
        }
 
        // Looked up by label rather than index, so a reordered list after refresh still finds the
        // same product.
        InAppPurchaseProduct product = dialog.ProductList[this.actionLabel]; // Get product ID
        bool isConsumable = (product.TicketType == InAppPurchaseTicketType.Consumable);
      
        // Integer
        int oldTicketCount = (this.actionTicketIsOK)
            ? ((isConsumable) ? (this.actionTicketCount) : (1))
                : 0;
        // A durable counts as 1 when valid and 0 otherwise; a consumable counts its tickets.
        // Example: consumable from 2 to 3 tickets gives 1 bought.
        int newTicketCount = (product.IsTicketValid)
            ? ((isConsumable) ? (product.ConsumableTicketCount) : (1))
                : 0;
      
        // Consumables are opposite due to subtraction
        bool isConsume = (command == InAppPurchaseCommand.Consume);
        // Consume reverses the order so both cases give a positive number when the command took
        // effect.
        int addTicketCount = (isConsume)
            ? (oldTicketCount - newTicketCount) // Consume number
              : (newTicketCount - oldTicketCount); // Bought quantity
      
        // Display result messages for increased increments and durable
        if (addTicketCount > 0)
        {
            // Buy
            if (command == InAppPurchaseCommand.Purchase)
            {
                string messageLog = "You purchased \"" + product.Name + "\"";
                ShowMessageDialog(messageLog);
                Debug.Log(messageLog);
                // Any successful purchase, durable or consumable, marks the full version and saves
                // it.
                GlobalParam.GetInstance().fullVersion = 128;
                GlobalParam.GetInstance().Save();
            }
            // Consume
            else if (command == InAppPurchaseCommand.Consume)
            {
                string messageLog = "You consumed \"" + product.Name + "\"";
                ShowMessageDialog(messageLog);
                Debug.Log(messageLog);
            }
        }
    }
   
   // Display message dialog
    private void ShowMessageDialog(string message)
    {
     // Each call adds a new component; it removes itself when OK is pressed.
     MessageDialog messageDialog = gameObject.AddComponent<MessageDialog>();
     messageDialog.message = message;
     messageDialog.mySkin = defaultSkin;
     messageDialog.Terminated += OnMessageDialogTerminated;
     doesMessageDialogOpen = true;
    }
 
    // \brief Message dialog display (process terminated on close)
    private void ShowMessageDialogWithTerminate(string message)
    {
     MessageDialog messageDialog = gameObject.AddComponent<MessageDialog>();
     messageDialog.message = message;
     messageDialog.mySkin = defaultSkin;
     // Unlike ShowMessageDialog, closing this one reloads the sample scene.
     messageDialog.Terminated += OnErrorMessageDialogTerminated;
     doesMessageDialogOpen = true;
    }
   
    // Message dialog terminated
    private void OnMessageDialogTerminated(System.Object sender, EventArgs e)
    {
     doesMessageDialogOpen = false;
    }

    // \brief Terminated process for error message dialog (terminate sample)
    private void OnErrorMessageDialogTerminated(System.Object sender, EventArgs e)
    {
        doesMessageDialogOpen = false;
     
        // End process
        Application.LoadLevel("InAppPurchaseSample2");
    }
}
